/*
 * Runs stage events one at a time. PlayingEvent is advanced once per Update, and when it yields
 * End the next event is popped from a stack and made current. Events are pushed ahead of time and
 * played last-in first-out. Scene, stage and player are held statically and handed to each event
 * through RefInit when it becomes current. Init and a non-null PlayingEvent are needed before the
 * first Update.
 */
using Microsoft.Xna.Framework;
using SharedProject1.effect.scene_change;
using SharedProject1.scene;
using SharedProject1.stage;
using System.Collections.Generic;
using SharedProject1.entity.mover.player;
using SharedProject1.effect;

namespace SharedProject1.stage_event {
    static class EventManager {
        public enum Message {
            Running, End
        }

        public static Event PlayingEvent { get; private set; }
        private static Stack<Event> events = new Stack<Event>();
        private static SceneStage sceneStage;
        private static Player player;
        private static Stage stage;
        private static SceneChangeEffect _effect;

        /// <summary>
        /// Each assignment also registers the effect with EffectManager, and events read it back to
        /// poll its fade state.
        /// </summary>
        public static SceneChangeEffect Effect {
            get {
                return _effect;
            }
            set {
                _effect = value;
                EffectManager.Instance.AddScreenEffect(_effect);
            }
        }

        public static void Init(SceneStage sceneStage, Stage stage, Player player) {
            SetInstance(sceneStage, stage, player);
        }

        /// <summary>
        /// Also rebinds the playing event, so it refers to whichever stage and player were set
        /// last.
        /// </summary>
        public static void SetInstance(SceneStage _sceneStage, Stage _stage, Player _player) {
            sceneStage = _sceneStage;
            stage = _stage;
            player = _player;
            if (PlayingEvent != null) PlayingEvent.RefInit(stage, player);
        }

        public static void Update() {
            if (!PlayingEvent.Enumerator.MoveNext()) {
                System.Console.WriteLine("ha");
            }
            // Current is read from PlayingEvent after MoveNext, so if the step just run replaced
            // PlayingEvent, the value comes from the new event.
            var msg = PlayingEvent.Enumerator.Current;
            switch (msg) {
                case EventManager.Message.Running:
                    break;

                case EventManager.Message.End:
                    // Popping an empty stack throws, so an event must be queued beneath any event
                    // that ends.
                    AssignEventToPlayingEvent(events.Pop());
                    break;
            }
        }

        private static void AssignEventToPlayingEvent(Event e) {
            PlayingEvent = e;
            e.RefInit(stage, player);
        }

        public static void PushEvent(Event e) {
            events.Push(e);
        }

        /// <summary>
        /// The event keeps its enumerator, so when popped again it resumes where it last yielded.
        /// </summary>
        public static void PushPlayingEvent() {
            events.Push(PlayingEvent);
        }

        public static Event PopEvent() {
            return events.Pop();
        }

        /// <summary>
        /// Makes the top event current at once, without waiting for the playing event to end.
        /// </summary>
        public static void PlayStackTopEvent() {
            AssignEventToPlayingEvent(events.Pop());
        }

        public static void SetStage(int stageNo) {
            sceneStage.SetStage(stageNo);
        }

        public static bool IsEmpty() {
            return events.Count == 0;
        }
    }
}
