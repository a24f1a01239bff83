/*
 * Boss-fight cutscenes and phase watchers, written as Event iterators that yield Running once per
 * step and End when done. During a cutscene the boss is held with onEvent = true and nextState =
 * -1, and it is moved by setting its position directly. It is released by clearing onEvent and
 * giving nextState the state to start with: 0 after the entrance, 5 after the stage change. The
 * two form events keep the camera on the player until the hp of Tail or ReversedScale reaches 0.
 * The gust event pushes the player sideways for a set time.
 */
using Microsoft.Xna.Framework;
using SharedProject1.entity;
using SharedProject1.entity.mover.item;
using SharedProject1.input;
using SharedProject1.sound;
using System.Collections.Generic;
using System;
using SharedProject1.entity.mover.player;

namespace SharedProject1.stage_event.boss
{
    class BossAppearingEvent : Event
    {
        public BossAppearingEvent() { }
        public override IEnumerable<EventManager.Message> Update()
        {
            Sound.Ending.Play();
            Sound.CurrentBGM.Pause();

            Input.NextUI = Input.UIState.Blank;

            SetPlayerCanControl(false);
            InitCameraPosition(player.position);
            stage.boss.onEvent = true;
            stage.boss.nextState = -1;
            // The boss is parked at (10000,10000) with its motion zeroed while the player and a
            // Treasure are placed for the entrance.
            stage.boss.position = new Vector2(10000, 10000);
            stage.boss.velocity = stage.boss.acceleration = Vector2.Zero;
            player.position = new Vector2(212, 512);
            player.velocity = Vector2.Zero;
            player.lookLeft = false;
            var treasure = new Treasure(stage, new Vector2(260, 512), true);
            stage.Add(treasure);

            for (var i = 0; i < 120; i++)
            {
                yield return EventManager.Message.Running;
            }

            Sound.DragonRoar2.Play();
            // The rise starts at y 1000. Thirty steps of 12 bring the boss to 640 while the camera
            // is fixed at (260,640), then 120 steps of 3 bring it to 280 while the camera follows.
            stage.boss.position = new Vector2(260, 1000);
            for (var i = 0; i < 30; i++)
            {
                stage.boss.position += new Vector2(0, -12);
                stage.boss.orientation = (float)(-Math.PI);
                SetCameraPosition(new Vector2(260, 640));

                yield return EventManager.Message.Running;
            }

            Sound.Boss.Play();
            for (var i = 0; i < 120; i++)
            {
                stage.boss.position += new Vector2(0, -3);
                stage.boss.orientation = (float)(-Math.PI / 2);
                SetCameraPosition(stage.boss.position);

                yield return EventManager.Message.Running;
            }

            // The treasure is removed and the boss starts at state 0. The camera then follows the
            // boss for 120 steps before control and the game UI return.
            treasure.isExpired = true;
            stage.boss.onEvent = false;
            stage.boss.nextState = 0;

            for (var i = 0; i < 120; i++)
            {
                SetCameraPosition(stage.boss.position);

                yield return EventManager.Message.Running;
            }

            SetPlayerCanControl(true);
            Input.NextUI = Input.UIState.Game;
            yield return EventManager.Message.End;
        }
    }

    class BossSecondFormEvent : Event
    {
        public BossSecondFormEvent() { }
        public override IEnumerable<EventManager.Message> Update()
        {
            // The camera follows the player until this part's hp drops to 0 or below.
            while (stage.boss.ReversedScale.hp > 0)
            {
                SetCameraPosition(player.position);

                yield return EventManager.Message.Running;
            }

            yield return EventManager.Message.End;
        }
    }

    class GustOfWindEvent : Event
    {
        private bool toLeft;
        /// <summary>
        /// Measured in PlaySpeed units: t grows by PlaySpeed each step, so a PlaySpeed of 1 gives
        /// 300 steps and a PlaySpeed of 2 gives 150.
        /// </summary>
        private float TIME_MAX = 300;

        public GustOfWindEvent(bool toLeft, Player player)
        {
            this.toLeft = toLeft;
            this.player = player;
        }

        public override IEnumerable<EventManager.Message> Update()
        {
            for (var t = 0f; t < TIME_MAX; t += Entity.PlaySpeed)
            {
                // X velocity is overwritten on every step to PlaySpeed toward the gust's side, so
                // the push scales with the play speed.
                player.velocity.X = toLeft ? -Entity.PlaySpeed : Entity.PlaySpeed;
                SetCameraPosition(player.position);

                // Destroying the tail ends the gust early.
                if (stage.boss.Tail.hp <= 0)
                {
                    yield return EventManager.Message.End;
                }

                yield return EventManager.Message.Running;
            }

            yield return EventManager.Message.End;
        }
    }

    class BossFirstFormEvent : Event
    {
        public BossFirstFormEvent() { }
        public override IEnumerable<EventManager.Message> Update()
        {
            while (stage.boss.Tail.hp > 0)
            {
                SetCameraPosition(player.position);

                yield return EventManager.Message.Running;
            }

            yield return EventManager.Message.End;
        }
    }

    class ChangingBossStageEvent : Event
    {
        public ChangingBossStageEvent() { }
        public override IEnumerable<EventManager.Message> Update()
        {
            var rnd = new Random();

            stage.boss.nextState = -1;
            stage.boss.onEvent = true;
            stage.boss.velocity = stage.boss.acceleration = Vector2.Zero;

            SetPlayerCanControl(false);
            player.Heal(10);
            player.IsInvinsible = true;

            Sound.DragonRoar.Play();

            // A boss to the right of x 304 (9*32+16) drifts left, otherwise right. For example, at
            // x 400 the value of x becomes -3.
            var x = (stage.boss.position.X > 9 * 32 + 16) ? -3 : 3;
            while (stage.boss.position.Y < 20 * 32)
            {
                // Random.Next excludes its upper bound, so each offset is -2 to 1. With x = 3,
                // both the horizontal and the vertical speed range from 1 to 4, and they are drawn
                // again every step until the boss passes y 640.
                stage.boss.velocity = new Vector2(x + rnd.Next(-2, 2), 3 + rnd.Next(-2, 2));
                stage.boss.orientation = (float)((x > 0) ? (Math.PI / 6) : (5 * Math.PI / 6));

                SetCameraPosition(stage.boss.position);

                yield return EventManager.Message.Running;
            }

            // Vector2 is a struct, so this copy stays put while the boss drops a further 720 over
            // the next 60 steps.
            var cameraPosition = stage.boss.position;
            for (var i = 0; i < 60; i++)
            {
                stage.boss.position.Y += 12;
                SetCameraPosition(cameraPosition);

                yield return EventManager.Message.Running;
            }



            EventManager.SetStage(27);
            // The new stage brings a new player, which is held the same way for the rest of the
            // cutscene.
            SetPlayerCanControl(false);
            player.IsInvinsible = true;
            InitCameraPosition(cameraPosition);
            // The hold on the boss is set again after SetStage, in the same way as the control and
            // invincibility lines above.
            stage.boss.onEvent = true;
            stage.boss.nextState = -1;
            // The boss waits one step out of view at y 2000, then is lined up under the saved
            // camera x at y 1000.
            stage.boss.position.Y = 2000;
            yield return EventManager.Message.Running;
            stage.boss.position.X = cameraPosition.X;
            stage.boss.position.Y = 1000;

            Sound.DragonRoar2.Play();

            // The same rise as the entrance: 30 steps of 12, then 120 steps of 3, ending at y 280,
            // but with orientation 0 on the first leg.
            for (var i = 0; i < 30; i++)
            {
                stage.boss.position += new Vector2(0, -12);
                stage.boss.orientation = 0;
                SetCameraPosition(cameraPosition);

                yield return EventManager.Message.Running;
            }

            for (var i = 0; i < 120; i++)
            {
                stage.boss.position += new Vector2(0, -3);
                stage.boss.orientation = (float)(-Math.PI / 2);
                SetCameraPosition(stage.boss.position);

                yield return EventManager.Message.Running;
            }

            // Releases the boss into state 5 and ends the invincibility set for the transition.
            stage.boss.onEvent = false;
            stage.boss.nextState = 5;
            SetPlayerCanControl(true);
            player.IsInvinsible = false;

            yield return EventManager.Message.End;
        }
    }
}
