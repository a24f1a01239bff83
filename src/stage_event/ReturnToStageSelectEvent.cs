/*
 * Takes the player back to stage select behind a screen transition. It locks control, discards
 * queued events down to and including the first FreezeEvent, and pushes a fresh one. It switches
 * stage once the IchimatsuEffect starts fading out and restores control after the fade finishes.
 */
using System.Collections.Generic;
using SharedProject1.effect;
using SharedProject1.effect.scene_change;
using SharedProject1.stage;
using SharedProject1.util;
using SharedProject1.entity;

namespace SharedProject1.stage_event {

    class ReturnToStageSelectEvent : Event {
        public ReturnToStageSelectEvent() { }

        public override IEnumerable<EventManager.Message> Update() {

            SetPlayerCanControl(false);

            // Needs a FreezeEvent somewhere on the stack, because Stack.Pop throws once the stack
            // is empty.
            do {
            } while (!(EventManager.PopEvent() is FreezeEvent));

            EventManager.PushEvent(new FreezeEvent());

            var sceneChangeEffect = new IchimatsuEffect();
            EffectManager.Instance.AddScreenEffect(sceneChangeEffect);

            while (!sceneChangeEffect.JustStartedFadeOut) {
                yield return EventManager.Message.Running;
            }

            // A LatestStageNum of 0 goes to stage 100 without setting a position; any other value
            // loads that stage and moves the player to GameData's saved
            // PlayerPositionInStageSelect.
            if (GameData.Instance.LatestStageNum == 0) {
                EventManager.SetStage(100);
            } else {
                EventManager.SetStage(GameData.Instance.LatestStageNum);
                player.position = GameData.Instance.PlayerPositionInStageSelect;
            }

            Entity.SpriteMagnification = 1.0f;
            View.Init(Game1.Instance.effect);

            // Control is disabled again after the switch, and the camera is placed on the new
            // position while the fade is still running.
            SetPlayerCanControl(false);
            InitCameraPosition(player.position);

            while (!sceneChangeEffect.FinishedFadeOut) {
                yield return EventManager.Message.Running;
            }

            SetPlayerCanControl(true);

            yield return EventManager.Message.End;
        }
    }
}
