/*
 * Runs a game fixture to check the debug overlay and the pause keys. One test reads the overlay's
 * private message list after a single step; the other presses M and N and compares frame numbers.
 */
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework.Input;
using SharedProject1;
using Xunit;

public class DebugTests
{
    [Fact]
    public void TheOverlayShowsTheFrameFigures()
    {
        using (var game = new GameFixture())
        {
            game.Step();

            // Reads the private msgList field by reflection, so renaming the field or changing its
            // type breaks this cast.
            var lines = (List<string>)typeof(SharedProject1.util.DebugDisplay)
                .GetField("msgList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game1.DebugDisp);
            Assert.Contains(lines, l => l.StartsWith("Update Frame Rate"));
            Assert.Contains(lines, l => l.StartsWith("Current Memory"));
        }
    }

    [Fact]
    public void MPausesTheGameAndNStepsOneFrame()
    {
        using (var game = new GameFixture())
        {
            game.Press(Keys.M);
            int paused = game.Game.FrameNumber;
            game.Step(5);
            Assert.Equal(paused, game.Game.FrameNumber);

            game.Press(Keys.N);
            Assert.Equal(paused + 1, game.Game.FrameNumber);

            game.Press(Keys.M);
            game.Step(5);
            // Five steps after unpausing from paused + 1 must move the frame count past paused +
            // 5, which shows frames advance again.
            Assert.True(game.Game.FrameNumber > paused + 5);
        }
    }
}
