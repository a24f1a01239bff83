/*
 * Idles forever: it hides the stage on every update and never yields End, so it never hands over
 * to events beneath it.
 */
using System.Collections.Generic;

namespace SharedProject1.stage_event {

    class EmptyEvent : Event {
        public override IEnumerable<EventManager.Message> Update() {
            while (true) {
                SetStageVisibility(false);
                yield return EventManager.Message.Running;
            }
        }
    }
}
