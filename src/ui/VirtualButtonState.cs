/*
 * An immutable snapshot of one virtual button's input: button state, id, position, a toFinger
 * vector and whether the finger is inside the button, all fixed by the constructor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace SharedProject1.ui {
    class VirtualButtonState {
        public ButtonState Button { get; }
        public int Id { get; }
        public Vector2 Position { get; }
        public Vector2 toFinger { get; }
        public bool isFingerInButtonRect { get; }

        public VirtualButtonState(ButtonState Button, int Id, Vector2 Position, Vector2 toFinger, bool isFingerInButtonRect) {
            this.Button = Button;
            this.Id = Id;
            this.Position = Position;
            this.toFinger = toFinger;
            this.isFingerInButtonRect = isFingerInButtonRect;
        }
    }
}
