/*
 * Scripted game events, each written as an iterator whose Update yields Message.Running to keep
 * going and Message.End to finish. Waits are therefore loops that yield a fixed number of times,
 * or until a scene-change effect reaches a given state. The events work through members inherited
 * from Event (stage, player, and the camera and control helpers) and through the static
 * EventManager. EventManager switches stages, holds the current scene-change Effect and keeps a
 * stack of pending events. After EventManager.SetStage, stage and player refer to the new stage's
 * objects, so settings such as player control are applied again after each switch. Progress goes
 * into GameData.Instance and is saved on a background task that the event waits for before it
 * ends.
 */
using Microsoft.Xna.Framework;
using SharedProject1.effect.scene_change;
using SharedProject1.entity.mover;
using SharedProject1.stage;
using SharedProject1.util;
using System.Collections.Generic;
using System.Threading.Tasks;
using SharedProject1.entity.mover.item.magic;
using SharedProject1.entity.mover.item;
using SharedProject1.game_parameter;
using SharedProject1.entity.mover.ai;
using SharedProject1.sound;
using SharedProject1.input;
using SharedProject1.effect.stage;

namespace SharedProject1.stage_event
{
    /// <summary>
    /// Plays a short pause after death, then reloads stageNum with the stage hidden for 50 steps
    /// before giving control back.
    /// </summary>
    class GameOverEvent : Event
    {
        private int stageNum;

        public GameOverEvent(int stageNum)
        {
            this.stageNum = stageNum;
        }

        public override IEnumerable<EventManager.Message> Update()
        {
            SetPlayerCanControl(false);

            stage.StopsTime = true;

            player.climbingLadder = false;
            if (player.IsDead())
            {
                // Knockback for a dead player: the X speed of 2 points away from the side the
                // player faces (lookLeft gives +2), and the sign of Y flips with gravityInvert.
                player.velocity.X = player.lookLeft ? 2 : -2;
                player.velocity.Y = player.gravityInvert ? 2 : -2;
            }

            for (int i = 0; i < 100; i++)
            {
                yield return EventManager.Message.Running;
            }

            // Time resumes only after the 100-step pause and before the reload.
            stage.StopsTime = false;

            EventManager.SetStage(stageNum);
            // Control is switched off again because SetStage brings in a new player. Visibility
            // and control come back together after 50 more steps.
            SetStageVisibility(false);
            SetPlayerCanControl(false);

            InitCameraPosition(player.position);
            for (int i = 0; i < 50; i++)
            {
                yield return EventManager.Message.Running;
            }
            SetStageVisibility(true);
            SetPlayerCanControl(true);

            yield return EventManager.Message.End;
        }
    }

    class GameClearEvent : Event
    {
        private readonly int stageNum;
        public GameClearEvent(int stageNum)
        {
            this.stageNum = stageNum;
        }

        public override IEnumerable<EventManager.Message> Update()
        {
            // Read before the flag is set below, so it tells whether this is a repeat clear; only
            // a first clear makes the door blink.
            var alreadyCleared = GameData.Instance.IsStageCleared[stage.StageNumber];

            Sound.StageClear.Play();
            SetPlayerCanControl(false);

            stage.StopsTime = true;
            if (player.hook != null) player.hook.stretchRope = true;

            GameData.Instance.IsStageCleared[stage.StageNumber] = true;
            // The save runs in the background while the event keeps yielding. The Wait before End
            // keeps the event from finishing until the save is done.
            var saveTask = new Task(() => { GameData.Instance.Save(); });
            saveTask.Start();

            for (var i = 0; i < 50; i++)
            {
                yield return EventManager.Message.Running;
            }

            EventManager.Effect = new IchimatsuEffect();
            // Waits until IchimatsuEffect has just begun its fade-out, so the stage switch below
            // happens at that point of the transition.
            while (!EventManager.Effect.JustStartedFadeOut)
            {
                yield return EventManager.Message.Running;
            }


            // Captured before SetStage, because after it stage refers to the stage being entered.
            var clearedStageNum = stage.StageNumber;
            EventManager.SetStage(stageNum);
            SetPlayerCanControl(false);

            InitCameraPosition(player.position);


            // Looks up, in the stage just entered, the door for the stage that was cleared. If no
            // door is found, nothing blinks.
            var door = SearchStageDoor(clearedStageNum);
            if (door != null && !alreadyCleared)
            {
                door.isBlink = true;
            }

            saveTask.Wait();

            yield return EventManager.Message.End;
        }
    }

    class StageEvent : Event
    {
        private int stageNum;

        public StageEvent(int stageNum)
        {
            this.stageNum = stageNum;
        }

        /// <summary>
        /// Loads stageNum, then keeps the camera on the player on every step. This event never
        /// yields End.
        /// </summary>
        public override IEnumerable<EventManager.Message> Update()
        {
            EventManager.SetStage(stageNum);
            InitCameraPosition(player.position);
            yield return EventManager.Message.Running;

            while (true)
            {
                SetCameraPosition(player.position);
                yield return EventManager.Message.Running;
            }
        }
    }

    class PlayerPositionSettingEvent : Event
    {
        private Vector2 position;
        public PlayerPositionSettingEvent(Vector2 position)
        {
            this.position = position;
        }

        public override IEnumerable<EventManager.Message> Update()
        {
            // EventManager.Effect must already be set when this runs, because it is read without a
            // null check. Control stays off until that effect has finished fading out.
            player.position = position;
            InitCameraPosition(player.position);
            while (!EventManager.Effect.FinishedFadeOut)
            {
                yield return EventManager.Message.Running;
            }
            SetPlayerCanControl(true);
            yield return EventManager.Message.End;
        }
    }

    class StageDoorOpeningEvent : Event
    {
        private Vector2 position;
        private readonly int id;
        private bool alreadyOpened = false;
        private List<VanishingWall> walls;
        public StageDoorOpeningEvent(int doorId)
        {
            this.id = doorId;
        }

        /// <summary>
        /// Centres the camera target on the mean of the wall positions. For example, walls at (0,0)
        /// and (64,32) give (32,16).
        /// </summary>
        void SetCameraPosition()
        {
            position = Vector2.Zero;
            foreach (var t in walls)
            {
                position += t.position;
            }
            position /= walls.Count;
        }

        void SetWalls()
        {
            walls = SearchVanishingWall(id);
            // No walls for this id, or a first wall that is already open, counts as already
            // opened. Only walls[0] is checked.
            if ((walls.Count == 0) || walls[0].isOpen)
            {
                alreadyOpened = true;
            }
        }

        public override IEnumerable<EventManager.Message> Update()
        {
            SetWalls();
            if (alreadyOpened) yield return EventManager.Message.End;

            SetCameraPosition();
            SetPlayerCanControl(false);

            var stg = walls[0].stage;
            // Time is stopped on the walls' stage for the whole scene and resumed by
            // EndStopTimeEvent after the second 50-step wait.
            stg.BeginStopTimeEvent();
            for (var i = 0; i < 50; i++)
            {
                SetCameraPosition(position);
                yield return EventManager.Message.Running;
            }

            foreach (var t in walls)
            {
                t.isOpen = true;
                stg.AddEffect(new VanishingWallOpenEffect(t.position));
                // The open state is stored per wall under its buttonId, then saved once for all
                // walls.
                GameData.Instance.StageDoorIsOpen[t.buttonId] = true;
            }
            var saveTask = new Task(() => { GameData.Instance.Save(); });
            saveTask.Start();

            Sound.OpenWall.Play();

            for (var i = 0; i < 50; i++)
            {
                SetCameraPosition(position);
                yield return EventManager.Message.Running;
            }

            SetPlayerCanControl(true);
            stg.EndStopTimeEvent();

            saveTask.Wait();

            yield return EventManager.Message.End;
        }
    }

    class ChangeStageEvent : Event
    {
        private int stageNum;
        private bool goLeft;

        public ChangeStageEvent(int stageNum, bool goLeft)
        {
            this.stageNum = stageNum;
            this.goLeft = goLeft;
        }

        public override IEnumerable<EventManager.Message> Update()
        {
            SetPlayerCanControl(false);

            if (goLeft)
            {
                EventManager.Effect = new BrushEffect(BrushEffect.Direction.Left);
            }
            else
            {
                EventManager.Effect = new BrushEffect(BrushEffect.Direction.Right);
            }

            // Waits only while the brush effect is fading in; the stage switch happens as soon as
            // it leaves that state. Control is left off afterwards, so whatever runs next has to
            // restore it.
            while (EventManager.Effect.CurrentState == SceneChangeEffect.State.FadeIn)
            {
                yield return EventManager.Message.Running;
            }

            EventManager.SetStage(stageNum);
            SetPlayerCanControl(false);

            yield return EventManager.Message.End;
        }
    }

    class TutorialEvent : Event
    {
        private int stageNum;
        private int[] mapList;

        public TutorialEvent(int stageNum, int[] mapList)
        {
            this.stageNum = stageNum;
            this.mapList = mapList;
        }

        public override IEnumerable<EventManager.Message> Update()
        {
            // Goes on only when stageNum is not yet cleared and every stage in mapList is cleared.
            // An empty mapList passes the second test.
            if(GameData.Instance.IsStageCleared[stageNum]) yield return EventManager.Message.End;
            foreach (var t in mapList)
            {
                if(!GameData.Instance.IsStageCleared[t]) yield return EventManager.Message.End;
            }


            // this.stage.StageNumber is read before SetStage, so the pushed GameClearEvent is
            // given the number of the stage the player is in now, not stageNum.
            EventManager.PushEvent(new GameClearEvent(this.stage.StageNumber));
            EventManager.SetStage(stageNum);
            InitCameraPosition(player.position);
            while (!EventManager.Effect.FinishedFadeOut)
            {
                SetCameraPosition(player.position);
                yield return EventManager.Message.Running;
            }
            SetPlayerCanControl(true);
            yield return EventManager.Message.Running;

            // After control returns, the event keeps the camera on the player and never yields
            // End.
            while (true)
            {
                SetCameraPosition(player.position);
                yield return EventManager.Message.Running;
            }

            // ReSharper disable once FunctionNeverReturns
        }
    }

    class StageEnterEvent : Event
    {
        public StageEnterEvent()
        {
        }

        /// <summary>
        /// Starts an IchimatsuEffect and keeps the player from moving until its fade-out begins.
        /// </summary>
        public override IEnumerable<EventManager.Message> Update()
        {
            EventManager.Effect = new IchimatsuEffect();
            SetPlayerCanControl(false);
            while (!EventManager.Effect.JustStartedFadeOut)
            {
                yield return EventManager.Message.Running;
            }
            SetPlayerCanControl(true);


            yield return EventManager.Message.End;
        }
    }

    class OpeningSceneEvent : Event
    {
        private Caltedor caltedor;

        public OpeningSceneEvent()
        {
        }

        public override IEnumerable<EventManager.Message> Update()
        {
            // Once stage 201 is cleared, the intro is skipped. A LatestStageNum of 0 leads to
            // stage 100; any other value reloads that stage and restores the saved stage-select
            // position.
            if (GameData.Instance.IsStageCleared[201])
            {
                if (GameData.Instance.LatestStageNum == 0)
                {
                    EventManager.SetStage(100);
                }
                else
                {
                    EventManager.SetStage(GameData.Instance.LatestStageNum);
                    player.position = GameData.Instance.PlayerPositionInStageSelect;
                }
                InitCameraPosition(player.position);
                yield return EventManager.Message.End;

            }

            // Intro path: stage 0 with a Caltedor added and the camera fixed at (112,80).
            EventManager.SetStage(0);
            SetPlayerCanControl(false);

            caltedor = new Caltedor(stage);
            stage.Add(caltedor);

            InitCameraPosition(new Vector2(112, 80));
            player.position = new Vector2(0, -640);
            Input.NextUI = Input.UIState.Blank;

            yield return EventManager.Message.Running;

            for (var i = 0; i < 180; i++)
            {
                // Set on every one of the 180 steps, so nothing that moves the player during the
                // wait takes effect.
                player.position = new Vector2(0, -32);
                yield return EventManager.Message.Running;
            }

            caltedor.state = Caltedor.State.HitFloor;

            for (var i = 0; i < 60; i++)
            {
                // i % 20 == 10 is true at i = 10, 30 and 50, which gives three shake-and-quake
                // beats over the 60 steps.
                if (i % 20 == 10)
                {
                    View.StartShake(5, 5);
                    Sound.Quake.Play();
                }

                player.position = new Vector2(0, -100000);

                yield return EventManager.Message.Running;
            }

            for (var i = 0; i < 90; i++)
            {
                player.position = new Vector2(0, -100000);

                yield return EventManager.Message.Running;
            }

            caltedor.state = Caltedor.State.Pause;
            player.velocity = Vector2.Zero;
            player.position = new Vector2(32, 16);

            for (var i = 0; i < 60; i++)
            {
                yield return EventManager.Message.Running;
            }

            for (var i = 0; i < 30; i++)
            {
                yield return EventManager.Message.Running;
            }

            // Message windows 0 and 1 each stay for 180 steps, followed by a 30-step gap. Each
            // window is placed at the view position read when it is added.
            stage.AddEffect(new CaltedorMessageWindowEffect(0, View.GetViewPosition()));

            for (var i = 0; i < 180; i++)
            {
                yield return EventManager.Message.Running;
            }

            for (var i = 0; i < 30; i++)
            {
                yield return EventManager.Message.Running;
            }

            stage.AddEffect(new CaltedorMessageWindowEffect(1, View.GetViewPosition()));

            for (var i = 0; i < 180; i++)
            {
                yield return EventManager.Message.Running;
            }

            for (var i = 0; i < 30; i++)
            {
                yield return EventManager.Message.Running;
            }

            // The vanish effect appears where the player stood, just before the player is moved
            // away.
            stage.AddEffect(new VanishingWallOpenEffect(player.position));
            Sound.NinjaVanish.Play();
            player.position = new Vector2(0, -100000); //消した

            for (var i = 0; i < 120; i++)
            {
                yield return EventManager.Message.Running;
            }

            SetPlayerCanControl(true);
            // Four events are pushed onto EventManager's stack in this order, then
            // PlayStackTopEvent starts the top one. GameClearEvent marks whichever stage is
            // current when it runs as cleared, and once 201 is flagged the check at the top of
            // Update skips this intro.
            EventManager.PushEvent(new PlayerPositionSettingEvent(new Vector2(140, 480)));
            EventManager.PushEvent(new GameClearEvent(100));
            EventManager.PushEvent(new StageEvent(201));
            EventManager.PushEvent(new StageEnterEvent());
            EventManager.PlayStackTopEvent();
            yield return EventManager.Message.End;
        }
    }
}
