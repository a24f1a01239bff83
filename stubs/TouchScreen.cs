// Stand-in for the Android device's touch screen. MonoGame's Android view hands each finger to
// TouchPanel through the internal TouchPanel.AddEvent; here the desktop mouse's left button is
// one finger, pressed, moved and released, handed on the same way once a frame.
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Android.Views
{
    public class TouchScreen : GameComponent
    {
        private static readonly MethodInfo addEvent = typeof(TouchPanel).GetMethod("AddEvent",
            BindingFlags.NonPublic | BindingFlags.Static, null,
            new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2) }, null);

        private bool pressed;
        private Vector2 lastPosition;

        public TouchScreen(Game game) : base(game) { }

        public override void Update(GameTime gameTime)
        {
            Feed(Mouse.GetState());
        }

        public void Feed(MouseState mouse)
        {
            var position = new Vector2(mouse.X, mouse.Y);
            bool down = mouse.LeftButton == ButtonState.Pressed;
            if (down && !pressed)
                Touch(TouchLocationState.Pressed, position);
            else if (down && position != lastPosition)
                Touch(TouchLocationState.Moved, position);
            else if (!down && pressed)
                Touch(TouchLocationState.Released, position);
            pressed = down;
            lastPosition = position;
        }

        private static void Touch(TouchLocationState state, Vector2 position)
        {
            addEvent.Invoke(null, new object[] { 0, state, position });
        }
    }
}
