/*
 * Keeps the camera on the player on every update and never ends; ReturnToStageSelectEvent pops
 * down to one of these and replaces it.
 */
using System.Collections.Generic;

namespace SharedProject1.stage_event {

    class FreezeEvent : Event {
        public override IEnumerable<EventManager.Message> Update() {
            while (true) {
                SetCameraPosition(player.position);
                yield return EventManager.Message.Running;
            }
        }
    }
}
