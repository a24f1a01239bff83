/*
 * Plays whole sessions through a GameFixture by pressing keys or feeding touches, stepping frames,
 * and then checking the loaded map, the player, the music and the saved progress. Tests reach a
 * map through shared helpers that run in order: ResetSave writes progress, GameStart leaves the
 * menu, StartInHub waits for hub map 100, and EnterDoor walks to a door and presses Z. Stage is
 * read fresh from Input.CurrentUI on every use so it follows map changes. Holding an old reference
 * is how a reload is detected. Progress and GameFixture.keys are static, so every test resets
 * them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Views;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using SharedProject1.entity.mover;
using SharedProject1.entity.mover.enemy;
using SharedProject1.entity.mover.enemy.boss.state;
using SharedProject1.entity.mover.item;
using SharedProject1.input;
using SharedProject1.sound;
using SharedProject1.sound.bgm;
using SharedProject1.stage;
using SharedProject1.ui;
using SharedProject1.util;
using Xunit;

/// <summary>
/// The maps' jobs, played from the start menu with the keys. Each test resets the saved data
/// as Data Reset does and sets only the progress it needs.
/// </summary>
public class StageTests
{
    /// <summary>
    /// Reads the current UI's player on each access, so it throws while there is no player yet;
    /// waits check CurrentUI.player first for that reason.
    /// </summary>
    private static Stage Stage => Input.CurrentUI.player.stage;

    /// <summary>
    /// Stage 1's door flag copies its cleared flag, so passing 1 also opens that door. For example,
    /// StartInHub(game, 1) saves stages 1 and 201 as cleared with door 1 open.
    /// </summary>
    private static void ResetSave(params int[] cleared)
    {
        GameData.Instance.Reset();
        foreach (int n in cleared) GameData.Instance.IsStageCleared[n] = true;
        GameData.Instance.StageDoorIsOpen[1] = GameData.Instance.IsStageCleared[1];
        GameData.Instance.Save();
    }

    private static void GameStart(GameFixture game)
    {
        game.Press(Keys.Z);   // flips the panel to the Game Start face
        // Gives the flip forty frames before X confirms the face.
        game.Step(40);
        game.Press(Keys.X);
    }

    private static bool StepUntil(GameFixture game, System.Func<bool> done, int frames)
    {
        // Checks before each step, so a condition that already holds costs no frames. The last
        // check is returned so callers can assert on it, and it is false if frames run out first.
        for (int i = 0; i < frames && !done(); i++) game.Step();
        return done();
    }

    /// <summary>
    /// Starts with the first tutorial cleared, so Game Start goes to the hub; a cleared stage 1
    /// comes with its hub wall open.
    /// </summary>
    private static void StartInHub(GameFixture game, params int[] cleared)
    {
        ResetSave(cleared.Append(201).ToArray());
        GameStart(game);
        // Gives the hub entry up to 300 frames to reach map 100 with the player free to move.
        Assert.True(StepUntil(game, () => Stage.StageNumber == 100 && Stage.player.canMove, 300));
    }

    private static void WalkTo(GameFixture game, float x)
    {
        // Kept so the walk stops as soon as a map change replaces Stage, instead of steering on
        // the new map.
        var stage = Stage;
        // Presses Left or Right for two frames at a time until within 4 pixels of x, with at most
        // 200 presses.
        for (int i = 0; i < 200 && Stage == stage && System.Math.Abs(Stage.player.position.X - x) > 4; i++)
            game.Press(Stage.player.position.X < x ? Keys.Right : Keys.Left, 2);
    }

    /// <summary>One short touch through the touch stand-in, as a finger taps the screen.</summary>
    private static void Tap(GameFixture game, TouchScreen screen, int x, int y)
    {
        // A pressed finger, then a released one at the same point. The last step lets the release
        // be handled before the caller checks state.
        screen.Feed(TouchTests.Finger(x, y, true));
        game.Step(2);
        screen.Feed(TouchTests.Finger(x, y, false));
        game.Step();
    }

    private static void EnterDoor(GameFixture game, float x, int stageNum)
    {
        WalkTo(game, x);
        // Holds Z for sixty frames, then allows up to 600 frames for the new map to load and free
        // the player.
        game.Press(Keys.Z, 60);
        Assert.True(StepUntil(game, () => Stage.StageNumber == stageNum && Stage.player.canMove, 600));
    }

    [Fact]
    public void GameStartRunsTheOpeningIntoTheFirstTutorial()
    {
        using (var game = new GameFixture())
        {
            ResetSave();
            GameStart(game);
            // The opening is map 0 and its player appears within ten frames; the null check keeps
            // Stage from being read too early.
            Assert.True(StepUntil(game, () => Input.CurrentUI.player != null && Stage.StageNumber == 0, 10));
            // With no input, the opening must run on into tutorial 201 within 1500 frames.
            Assert.True(StepUntil(game, () => Stage.StageNumber == 201 && Stage.player.canMove, 1500));
            Assert.Same(Sound.TutorialStage, Sound.CurrentBGM);
        }
    }

    [Fact]
    public void ReachingAGoalClearsTheStageSavesItAndOpensTheHubWall()
    {
        using (var game = new GameFixture())
        {
            StartInHub(game);
            // A hub with stage 1 not cleared has three vanishing walls; clearing stage 1 must
            // remove all of them.
            Assert.Equal(3, Stage.vanishingWalls.Count);
            EnterDoor(game, 232, 1);

            // Puts the player straight on the first goal instead of walking there; Z then confirms
            // it.
            Stage.player.position = Stage.goals[0].position;
            game.Step();
            game.Press(Keys.Z);
            Assert.True(StepUntil(game, () => Stage.StageNumber == 100, 300));
            Assert.True(StepUntil(game, () => Stage.vanishingWalls.Count == 0 && Stage.player.canMove, 300));

            // Reloads from the save so the assert shows Save wrote the clear and the open door.
            GameData.Instance.Load();
            Assert.True(GameData.Instance.IsStageCleared[1]);
            Assert.True(GameData.Instance.StageDoorIsOpen[1]);
        }
    }

    [Fact]
    public void ADoorLoadsItsStage()
    {
        using (var game = new GameFixture())
        {
            StartInHub(game);
            // The door near x 360 leads to stage 14, whose music is Stage2.
            EnterDoor(game, 360, 14);
            Assert.Same(Sound.Stage2, Sound.CurrentBGM);
        }
    }

    [Fact]
    public void AStageSelectWayChangesHubMaps()
    {
        using (var game = new GameFixture())
        {
            StartInHub(game);
            // Walking right runs into the stage select way; WalkTo stops once the map changes, and
            // the player must arrive in map 101 at x 39 to 41.
            WalkTo(game, 600);
            Assert.True(StepUntil(game, () => Stage.StageNumber == 101 && Stage.player.canMove, 300));
            Assert.InRange(Stage.player.position.X, 39, 41);

            // Walking back left through the way returns to map 100.
            WalkTo(game, 0);
            Assert.True(StepUntil(game, () => Stage.StageNumber == 100 && Stage.player.canMove, 300));
        }
    }

    [Fact]
    public void AMoveTapAtALadderStartsTheClimbAndUpClimbsIt()
    {
        using (var game = new GameFixture())
        {
            var screen = game.Game.Components.OfType<TouchScreen>().Single();
            screen.Enabled = false;   // the test's finger instead of the desktop mouse
            StartInHub(game);
            EnterDoor(game, 232, 1);
            // Places the player on the ladder with the largest Y, which is lowest on screen, and
            // gives it thirty frames before the tap.
            Stage.player.position = Stage.ladders.OrderByDescending(l => l.position.Y).First().position;
            game.Step(30);

            Tap(game, screen, 640, 200);   // away from the on-screen buttons
            Assert.True(Stage.player.climbingLadder);

            float y = Stage.player.position.Y;
            game.Press(Keys.Up, 30);
            Assert.True(Stage.player.climbingLadder);
            // Y grows downward, so thirty frames of Up must lower Y by more than 16 pixels while
            // the player stays on the ladder.
            Assert.True(Stage.player.position.Y < y - 16);
        }
    }

    [Fact]
    public void AFlickHeldStillBeforeItsReleaseThrowsAShurikenWithoutNaN()
    {
        using (var game = new GameFixture())
        {
            var screen = game.Game.Components.OfType<TouchScreen>().Single();
            screen.Enabled = false;
            StartInHub(game);
            EnterDoor(game, 232, 1);
            // The attack button's center, where the flick starts.
            var button = ((GameUI)Input.CurrentUI).AttackButton.rect.Center;

            screen.Feed(TouchTests.Finger(button.X, button.Y, true));
            game.Step(2);
            // Drags 200 pixels up and to the left, then holds the finger still so every remembered
            // position equals the release point.
            screen.Feed(TouchTests.Finger(button.X - 200, button.Y - 200, true));
            game.Step(15);   // longer than the touch's position history
            screen.Feed(TouchTests.Finger(button.X - 200, button.Y - 200, false));

            // The shuriken can appear some frames after the release, so the test waits up to 30.
            Assert.True(StepUntil(game, () => Stage.player.shuriken != null, 30));
            Assert.False(float.IsNaN(Stage.player.shuriken.velocity.X));
        }
    }

    [Fact]
    public void LeavingHookModeWhileSwingingAndPressingUpDropsTheHook()
    {
        using (var game = new GameFixture())
        {
            StartInHub(game);
            EnterDoor(game, 232, 1);
            ((GameUI)Input.CurrentUI).setItemManager(ItemManager.FlickItem.GrapplingHook);
            var player = Stage.player;
            var anchor = Stage.hooks.First();
            player.position = anchor.position + new Vector2(0, 40);
            // Builds a hook already attached to the first anchor, with the player 40 pixels below
            // it, instead of throwing one.
            player.hook = new GrapplingHook(Stage, player) { HookedEntity = anchor };
            player.AddEntity(player.hook);
            // A hook that hangs while the player is not landing means the player is swinging.
            Assert.True(StepUntil(game, () => player.hook.HangOnHook && !player.landing, 30));

            // The UI reads keys a frame late, so Q held into the frame that adds Up leaves hook
            // mode in the same frame as Up is pressed.
            GameFixture.keys.Add(Keys.Q);
            game.Step();
            GameFixture.keys.Add(Keys.Up);
            game.Step();
            // The keys list is static and shared, so it is cleared or Q and Up would stay held;
            // the last step must leave player.hook null.
            GameFixture.keys.Clear();
            game.Step();

            Assert.Null(player.hook);
        }
    }

    [Fact]
    public void AnAirborneWaitingLancerSlowsDownSideways()
    {
        using (var game = new GameFixture())
        {
            StartInHub(game);
            EnterDoor(game, 232, 1);
            // Spawns the lancer 400 pixels right of and 100 above the player, so it starts in the
            // air.
            var lancer = new Lancer(Stage, Stage.player.position + new Vector2(400, -100));
            Stage.Add(lancer);
            game.Step();
            // After one frame it gets a sideways speed of 2; five frames later it must still be
            // airborne, with a speed between 0 and 2.
            lancer.velocity.X = 2;
            game.Step(5);

            Assert.False(lancer.landing);
            Assert.InRange(lancer.velocity.X, 0, 2);
        }
    }

    [Fact]
    public void TheBossHeadFacingRightAimsNoFurtherThanStraightDownAtAPlayerBehindIt()
    {
        var limit = typeof(ShootOutFire1).GetMethod("LimitAngleToPlayer", BindingFlags.NonPublic | BindingFlags.Instance);
        // Calls the private LimitAngleToPlayer by reflection on a bare ShootOutFire1 with -2.5
        // radians and false; the result must lie within plus or minus pi over 2.
        float angle = (float)limit.Invoke(new ShootOutFire1(), new object[] { -2.5f, false });
        Assert.InRange(angle, -MathHelper.PiOver2, MathHelper.PiOver2);
    }

    [Fact]
    public void ThePlayersDeathReloadsTheStage()
    {
        using (var game = new GameFixture())
        {
            StartInHub(game);
            EnterDoor(game, 360, 14);
            // The old stage is kept so the wait ends only when a different stage object exists; it
            // must still be map 14, with hp back at maxHp.
            var stage = Stage;
            Stage.player.hp = 0;
            Assert.True(StepUntil(game, () => Stage != stage && Stage.player.canMove, 300));
            Assert.Equal(14, Stage.StageNumber);
            Assert.Equal(Stage.player.maxHp, Stage.player.hp);
        }
    }

    [Fact]
    public void TheBossMovesTo27WhenItsFirstFormFallsAndTheEndingReturnsToTheHub()
    {
        using (var game = new GameFixture())
        {
            // Stage 1 cleared means the hub starts with no vanishing walls; the door near x 56
            // leads to stage 26.
            StartInHub(game, 1);
            Assert.Empty(Stage.vanishingWalls);

            EnterDoor(game, 56, 26);
            Assert.True(StepUntil(game, () => Stage.boss.position.Y < 400, 600));
            Assert.Same(Sound.Boss, Sound.CurrentBGM);

            // The first form falls to sword taps on its tail, from beside it where the player stands.
            var screen = game.Game.Components.OfType<TouchScreen>().Single();
            screen.Enabled = false;
            // Waits until the current UI is a GameUI before reading its attack button.
            Assert.True(StepUntil(game, () => Input.CurrentUI is GameUI, 600));
            var button = ((GameUI)Input.CurrentUI).AttackButton.rect.Center;
            for (int i = 0; i < 300 && Stage.StageNumber == 26; i++)
            {
                var tail = Stage.boss.Tail.position;
                // Attacks only while the player can move and the tail's Y is between 497 and 528;
                // otherwise it waits ten frames and checks again. The loop ends when the map
                // changes or after 300 rounds.
                if (!Stage.player.canMove || tail.Y < 497 || tail.Y > 528) { game.Step(10); continue; }
                // Stands 14 pixels left of the tail and turns right to face it, then taps attack;
                // thirty frames pass between strikes.
                WalkTo(game, tail.X - 14);
                if (Stage.player.lookLeft) game.Press(Keys.Right);
                Tap(game, screen, button.X, button.Y);
                game.Step(30);
            }
            Assert.Equal(27, Stage.StageNumber);
            Assert.False(Stage.player.canMove);   // held through the rest of the cutscene
            Assert.True(Stage.player.IsInvinsible);
            // When the boss's event ends, the player must move again and lose invincibility.
            Assert.True(StepUntil(game, () => !Stage.boss.onEvent, 300));
            Assert.True(Stage.player.canMove);
            Assert.False(Stage.player.IsInvinsible);
            game.Step(200);
            // Sets the second form's hp to 0 directly; the ending must then pass through map 0 and
            // into the hub at x 19 to 21, with stage 0 marked cleared.
            Stage.boss.ReversedScale.hp = 0;
            Assert.True(StepUntil(game, () => Stage.StageNumber == 0, 9000));
            Assert.True(StepUntil(game, () => Stage.StageNumber == 100 && Stage.player.canMove, 3000));
            Assert.InRange(Stage.player.position.X, 19, 21);
            Assert.True(GameData.Instance.IsStageCleared[0]);
        }
    }

    [Fact]
    public void TheSoundRoomPlaysASignboardsMusicBesideIt()
    {
        using (var game = new GameFixture())
        {
            // BGMSignBoard keeps the players of the first game built in this process in a static
            // table; this process builds one game per test, so the table is pointed at this game's.
            var table = (Dictionary<string, IBGMPlayer>)typeof(BGMSignBoard)
                .GetField("dictionary", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Replaces each entry with the static Sound property of the same name. GetProperty
            // returns null for a key with no such property, and the GetValue call would then
            // throw.
            foreach (var name in table.Keys.ToList())
                table[name] = (IBGMPlayer)typeof(Sound).GetProperty(name).GetValue(null);

            game.Press(Keys.S);
            // S on the start menu leads straight to map 300, the sound room.
            Assert.True(StepUntil(game, () => Input.CurrentUI.player != null && Stage.StageNumber == 300, 10));
            // Uses the leftmost signboard and stands 8 pixels right of it; after thirty frames the
            // music must be Title.
            var board = Stage.characters.OfType<BGMSignBoard>().OrderBy(b => b.position.X).First();
            WalkTo(game, board.position.X + 8);
            game.Step(30);
            Assert.Same(Sound.Title, Sound.CurrentBGM);
        }
    }
}
