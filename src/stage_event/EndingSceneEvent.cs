/*
 * Scripts the ending as one long timed sequence, where each yield of Running is one
 * EventManager.Update and each for loop is a wait measured in updates. It freezes the player and
 * time, flashes the screen, clears the boss and resets the player beside a treasure. It then pans
 * the camera upward while the player glides, and scrolls staff credits while the player is held in
 * place. After an IchimatsuEffect starts fading out, it switches to stage 0 for a closing scene
 * with a Caltedor and a second treasure. It shows The End and hands over to game-clear events.
 */
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using SharedProject1.entity;
using SharedProject1.effect;
using SharedProject1.effect.stage;
using SharedProject1.entity.mover;
using SharedProject1.entity.mover.boss;
using SharedProject1.entity.mover.item;
using SharedProject1.entity.mover.item.magic;
using SharedProject1.input;
using SharedProject1.effect.scene_change;
using SharedProject1.entity.mover.player;
using SharedProject1.stage;
using SharedProject1.entity.mover.enemy.boss;
using SharedProject1.util;
using SharedProject1;
using SharedProject1.sound;

namespace SharedProject1.stage_event {
    class EndingSceneEvent : Event {
        /// <summary>
        /// Created only after the switch to stage 0, so it is added to that stage rather than the
        /// one being left.
        /// </summary>
        Caltedor caltedor;

        public EndingSceneEvent() {
            
        }

        public override IEnumerable<EventManager.Message> Update() {

            //念のため魔法を全解除
            player.magicManager.DeactivateAllMagic();

            Sound.CurrentBGM.Pause();
            Sound.DragonRoar2.Play();
            //プレイヤーを操作不可能にする
            SetPlayerCanControl(false);
            //時を止める
            stage.BeginStopTimeEvent();

            //白く光る
            EventManager.Effect = new ShirotobiEffect();
            Sound.WhiteOut.Play();

            // The 255-update wait that follows runs while this shake and the white flash play; the
            // UI switches to blank only after it.
            View.StartShake(255, 5);
            for (int i = 0; i < 255; ++i) {
                yield return EventManager.Message.Running;
            }
            Input.NextUI = Input.UIState.Blank;

            //無敵にする
            player.IsInvinsible = true;

            // One extra update passes with the player invincible before the stage state is reset.
            yield return EventManager.Message.Running;

            Entity.SpriteMagnification = 1.0f;

            // This block resets state the boss fight may have changed: full hp, magic points, time
            // running again and normal gravity, with the boss, its bodies, its tail and both legs
            // marked expired.
            View.Init(Game1.Instance.effect);
            player.hp = player.maxHp;
            player.recoveryMagicPoint(100);
            stage.EndStopTimeEvent();
            // Gravity is cleared before InitCameraPosition below, which passes
            // player.gravityInvert on to View.
            player.gravityInvert = false;

            stage.boss.isExpired = true;
            foreach(var body in stage.boss.Bodies) {
                body.isExpired = true;
            }
            stage.boss.Tail.isExpired = true;
            stage.boss.frontLeg.isExpired = true;
            stage.boss.hindLeg.isExpired = true;
            player.position = new Vector2(512, 526 + 2);
            player.velocity = Vector2.Zero;
            player.sliding = false;
            // The hook entity is expired and the reference dropped, so player.hook is null from
            // here on.
            if(player.hook!=null) {
                player.hook.isExpired = true;
                player.hook = null;
            }
            player.lookLeft = false;
            InitCameraPosition(player.position);

            //宝箱出現
            stage.Add(new Treasure(stage, new Vector2(528, 512), true));

            // 360 updates pass with the treasure shown before the collapse sound and shake.
            for (int i = 0; i < 360; ++i) {
                yield return EventManager.Message.Running;
            }

            Sound.Collapse.Play();
            View.StartShake(210, 1);
            for (int i = 0; i < 60; ++i) {
                yield return EventManager.Message.Running;
            }

            //さとーさ出現
            stage.AddEffect(new CaltedorMessageWindowEffect(2, player.position - new Vector2(0, 16)));
            
            for (int i = 0; i < 150; ++i) {
                yield return EventManager.Message.Running;
            }
            //カメラ移動→背景全消し
            View.StartShake(360, 3);
            //グラ衣装出現
            player.magicManager.ActivateMagic(MagicManager.MagicType.GLIDER);
            for (int i = 0; i < 30; ++i) {
                // Integer division makes the pan stepwise: i / 3 raises the camera one pixel every
                // three updates, from 0 to 9 over this loop.
                SetCameraPosition(new Vector2(512, 528) - new Vector2(0, i / 3));
                yield return EventManager.Message.Running;
            }
            //プレイヤー浮上
            player.velocity = new Vector2(2, -3);

            for (int i = 0; i < 60; ++i) {
                // Continues from 10: i / 2 adds one pixel every two updates, giving 10 to 39.
                SetCameraPosition(new Vector2(512, 528) - new Vector2(0, 10 + i / 2));
                yield return EventManager.Message.Running;
            }

            //なんか黒き光
            EventManager.Effect = new KurotobiEffect();

            for (int i = 0; i < 60; ++i) {
                // Now one pixel per update, from 40 to 99, still measured from the fixed point
                // (512, 528).
                SetCameraPosition(new Vector2(512, 528) - new Vector2(0, 40 + i));
                yield return EventManager.Message.Running;
            }

            for (int i = 0; i < 300; ++i) {
                // The offset is now taken from the moving player rather than the fixed point,
                // rising from 40 to 339 above them.
                SetCameraPosition(player.position - new Vector2(0, 40 + i));
                yield return EventManager.Message.Running;
            }

            Sound.Ending.Play();
            // 340 continues the offset where the last loop stopped at 339, and InitCameraPosition
            // fixes the camera there for the credits.
            var cameraPosition = player.position - new Vector2(0, 340);
            InitCameraPosition(cameraPosition);
            for (int i = 0; i < 10; ++i) {
                yield return EventManager.Message.Running;
            }

            //一段目 Staff
            stage.AddEffect(new StaffRollEffect("Staff", StaffRollEffect.Align.Center, StaffRollEffect.Move.BottomToTop));
            // Each credit is added and then followed by a wait; the wait lengths set the spacing
            // between roles.
            for (int i = 0; i < 180; ++i) {
                yield return EventManager.Message.Running;
            }

            //二段目 Programmer
            stage.AddEffect(new StaffRollEffect("Programmer", StaffRollEffect.Align.Right, StaffRollEffect.Move.BottomToTop));
            stage.AddEffect(new StaffRollEffect("kazeno\ntsukimi\nUnagi\nmokuren\nhayate042", StaffRollEffect.Align.Left, StaffRollEffect.Move.BottomToTop));
            for (int i = 0; i < 585; ++i) {
                // Resetting the position on every update pins the player at the origin for the
                // whole wait.
                player.position = Vector2.Zero;
                yield return EventManager.Message.Running;
            }

            //Planner
            stage.AddEffect(new StaffRollEffect("Planner", StaffRollEffect.Align.Right, StaffRollEffect.Move.BottomToTop));
            stage.AddEffect(new StaffRollEffect("kazeno", StaffRollEffect.Align.Left, StaffRollEffect.Move.BottomToTop));
            for (int i = 0; i < 405; ++i) {
                player.position = Vector2.Zero;
                yield return EventManager.Message.Running;
            }

            //Graphic Designer
            stage.AddEffect(new StaffRollEffect("Graphic Designer", StaffRollEffect.Align.Right, StaffRollEffect.Move.BottomToTop));
		    stage.AddEffect(new StaffRollEffect("blueleaf\nUnagi\nmokuren\nkazeno\nk_amber", StaffRollEffect.Align.Left, StaffRollEffect.Move.BottomToTop));
            for (int i = 0; i < 585; ++i) {
                player.position = Vector2.Zero;
                yield return EventManager.Message.Running;
            }

            //Sound Designer
            stage.AddEffect(new StaffRollEffect("Sound Designer", StaffRollEffect.Align.Right, StaffRollEffect.Move.BottomToTop));
            stage.AddEffect(new StaffRollEffect("mokuren", StaffRollEffect.Align.Left, StaffRollEffect.Move.BottomToTop));
            for (int i = 0; i < 405; ++i) {
                player.position = Vector2.Zero;
                yield return EventManager.Message.Running;
            }

            //Level Designer
            player.position = cameraPosition - new Vector2(176,56);
            stage.AddEffect(new StaffRollEffect("Level Designer", StaffRollEffect.Align.Right, StaffRollEffect.Move.BottomToTop));
            stage.AddEffect(new StaffRollEffect("torimaru\nHexa\nVale\nmokuren\nkazeno\nkurogane\nmi-somiso", StaffRollEffect.Align.Left, StaffRollEffect.Move.BottomToTop));
            for (int i = 0; i < 675; ++i) {
                yield return EventManager.Message.Running;
            }

            //Debugger
            stage.AddEffect(new StaffRollEffect("Debugger", StaffRollEffect.Align.Right, StaffRollEffect.Move.BottomToTop));
            stage.AddEffect(new StaffRollEffect("zzkaedezz\nnao\ntide\ntkhs_512\nHaruto\nmizuno333\nkaikai\nGliding\nhinata\nTenma\nryoku\nBuchouM", StaffRollEffect.Align.Left, StaffRollEffect.Move.BottomToTop));
            for (int i = 0; i < 900; ++i) {
                yield return EventManager.Message.Running;
            }

            //Director
            player.position = cameraPosition - new Vector2(256, -16);
            stage.AddEffect(new StaffRollEffect("Director", StaffRollEffect.Align.Right, StaffRollEffect.Move.BottomToTop));
            stage.AddEffect(new StaffRollEffect("kazeno", StaffRollEffect.Align.Left, StaffRollEffect.Move.BottomToTop));
            for (int i = 0; i < 405; ++i) {
                yield return EventManager.Message.Running;
            }

            //Special Thanks
            stage.AddEffect(new StaffRollEffect("Special Thanks", StaffRollEffect.Align.Right, StaffRollEffect.Move.BottomToTop));
            stage.AddEffect(new StaffRollEffect("All Yozora members", StaffRollEffect.Align.Left, StaffRollEffect.Move.BottomToTop));
            for (int i = 0; i < 810; ++i) {
                yield return EventManager.Message.Running;
            }

            // The last credit uses BottomToCenter instead of BottomToTop and is followed by the
            // longest wait, 870 updates.
            stage.AddEffect(new StaffRollEffect("And you", StaffRollEffect.Align.Center, StaffRollEffect.Move.BottomToCenter));
            for (int i = 0; i < 870; ++i) {
                yield return EventManager.Message.Running;
            }

            EventManager.Effect = new IchimatsuEffect();
            // Waits until the fade reports JustStartedFadeOut, then switches stage during that
            // transition.
            while (!EventManager.Effect.JustStartedFadeOut) {
                yield return EventManager.Message.Running;
            }

            // The calls that follow use stage and player; EventManager.SetInstance, when called,
            // rebinds the playing event to the stage and player it is given, through RefInit.
            EventManager.SetStage(0);
            SetPlayerCanControl(false);
            Input.NextUI = Input.UIState.Blank;

            //さとーさ登場
            caltedor = new Caltedor(stage);
            stage.Add(caltedor);
            InitCameraPosition(new Vector2(112, 80));
            // The player sits at (0, -640) for one update. It is then held at (0, -32) for 180
            // updates, and finally set to (32, 16) with zero velocity.
            player.position = new Vector2(0, -640);

            yield return EventManager.Message.Running;

            for (int i = 0; i < 180; ++i) {
                // Reassigned on every update so that movement during this wait cannot shift the
                // player.
                player.position = new Vector2(0, -32);
                yield return EventManager.Message.Running;
            }

            player.velocity = Vector2.Zero;
            player.position = new Vector2(32, 16);

            for (int i = 0; i < 60; ++i) {
                yield return EventManager.Message.Running;
            }

            //左向いて会話
            for (int i = 0; i < 30; ++i) {
                yield return EventManager.Message.Running;
            }

            stage.AddEffect(new CaltedorMessageWindowEffect(2, caltedor.position - new Vector2(0, 16)));

            for (int i = 0; i < 60; ++i) {
                yield return EventManager.Message.Running;
            }

            for (int i = 0; i < 60; ++i) {
                yield return EventManager.Message.Running;
            }

            // The second treasure appears 32 to the right of the player and 32 above.
            stage.Add(new Treasure(stage, player.position + new Vector2(32 , - 32), true));

            for (int i = 0; i < 120; ++i) {
                yield return EventManager.Message.Running;
            }

            stage.AddEffect(new CaltedorMessageWindowEffect(3, caltedor.position - new Vector2(0, 16)));

            for (int i = 0; i < 150; ++i) {
                yield return EventManager.Message.Running;
            }

            for (int i = 0; i < 30; ++i) {
                yield return EventManager.Message.Running;
            }

            stage.AddEffect(new VanishingWallOpenEffect(player.position));
            Sound.NinjaVanish.Play();
            // After the vanish effect at the player's spot, the player is moved back to (0, -32).
            player.position = new Vector2(0, -32);

            for (int i = 0; i < 192; ++i) {
                yield return EventManager.Message.Running;
            }

            // The 10-update wait that follows lets this state change run before the shake and
            // quake sound.
            caltedor.state = Caltedor.State.HitFloor;

            for (int i = 0; i < 10; ++i) {
                yield return EventManager.Message.Running;
            }

            View.StartShake(30, 5);
            Sound.Quake.Play();
            Sound.CurrentBGM.Pause();

            for (int i = 0; i < 10; ++i) {
                yield return EventManager.Message.Running;
            }

            //THE END
            InitCameraPosition(new Vector2(752, 80));
            stage.AddEffect(new StaffRollEffect("The End", StaffRollEffect.Align.Center, StaffRollEffect.Move.Center));

            for (int i = 0; i < 600; ++i) {
                yield return EventManager.Message.Running;
            }

            //ゲームクリア処理
            //プレイヤーを操作可能にする
            SetPlayerCanControl(true);
            // The stack is last-in first-out, so PlayStackTopEvent plays GameClearEvent first and
            // leaves PlayerPositionSettingEvent beneath it, to be popped when GameClearEvent
            // yields End.
            EventManager.PushEvent(new PlayerPositionSettingEvent(new Vector2(20, 480)));
            EventManager.PushEvent(new GameClearEvent(100));
            EventManager.PlayStackTopEvent();

            // PlayingEvent was already replaced above, so EventManager.Update reads Current from
            // the new event after this step, not this End.
            yield return EventManager.Message.End;
        }
    }
}
