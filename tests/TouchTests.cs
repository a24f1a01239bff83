using System.Linq;
using Android.Views;
using Microsoft.Xna.Framework.Input;
using SharedProject1.input;
using SharedProject1.sound;
using SharedProject1.ui;
using Xunit;

public class TouchTests
{
    internal static MouseState Finger(int x, int y, bool down)
    {
        return new MouseState(x, y, 0, down ? ButtonState.Pressed : ButtonState.Released,
            ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
    }

    [Fact]
    public void AHeldTouchOnTheSettingsBGMDownButtonLowersTheVolume()
    {
        using (var game = new GameFixture())
        {
            var screen = game.Game.Components.OfType<TouchScreen>().Single();
            screen.Enabled = false;   // the test's finger instead of the desktop mouse
            Input.CurrentUI = new SettingUI();
            game.Step(60);   // touches count once the screen has faded in
            int before = Sound.BGMVolume;

            // BGM down arrow: column 40, row 3 of the 1280x720 grid, 80 px square.
            screen.Feed(Finger(680, 264, true));
            game.Step(3);
            screen.Feed(Finger(680, 264, false));
            game.Step(2);

            Assert.Equal(before - 1, Sound.BGMVolume);
        }
    }
}
