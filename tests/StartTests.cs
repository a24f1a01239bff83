/*
 * Checks that after one frame the scene is the start menu, its UI is the current input UI, and the
 * title music is playing.
 */
using SharedProject1.input;
using SharedProject1.scene;
using SharedProject1.sound;
using Xunit;

public class StartTests
{
    [Fact]
    public void GameStartsOnTheStartMenuWithTheTitleMusic()
    {
        using (var game = new GameFixture())
        {
            game.Step();

            Assert.IsType<SceneStartMenu>(game.Game.GameScene);
            Assert.IsType<StartMenuUI>(Input.CurrentUI);
            Assert.Same(Sound.Title, Sound.CurrentBGM);
        }
    }
}
