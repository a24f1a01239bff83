/*
 * Base for scripted stage events. Each subclass writes Update as an iterator that yields one
 * Message per game update, and the constructor captures that iterator once as Enumerator, which
 * EventManager advances. Iterator bodies run lazily, so nothing in Update executes until the first
 * MoveNext, by which time RefInit has bound stage and player. The protected helpers wrap common
 * steps: stack manipulation, control and visibility flags, stepping toward a target, camera
 * placement and lookups by id.
 */
using System.Collections.Generic;
using SharedProject1.entity.mover;
using SharedProject1.stage;
using Microsoft.Xna.Framework;
using SharedProject1.entity;
using SharedProject1.entity.mover.player;
using System.Collections;

namespace SharedProject1.stage_event {

    abstract class Event {
        protected Stage stage;
        protected Player player;

        public Event(){
            // Update is called from the base constructor, but as an iterator it only builds the
            // enumerator; its body first runs on MoveNext, after subclass constructors have set
            // their fields.
            Enumerator = Update().GetEnumerator();
        }

        public abstract IEnumerable<EventManager.Message> Update();

        /// <summary>
        /// Called by EventManager whenever this event becomes the playing event or the instances
        /// are reset; the helpers dereference stage and player, so this must come first.
        /// </summary>
        internal void RefInit(Stage stage, Player player) {
            this.stage = stage;
            this.player = player;
        }

        /// <summary>
        /// Pops events until it finds one of type T, then pushes that one back so it stays on top;
        /// everything above it is discarded. If the stack runs out, it returns false and leaves the
        /// stack empty.
        /// </summary>
        protected bool PopEventUntil<T>() where T : Event {
            while (!EventManager.IsEmpty()) {
                var popedEvent = EventManager.PopEvent();
                if (popedEvent is T) {
                    EventManager.PushEvent(popedEvent);
                    return true;
                }
            }

            return false;
        }

        protected void SetStageVisibility(bool flag) {
            stage.visible = flag;
        }

        protected void SetPlayerCanControl(bool flag) {
            player.canMove = flag;
        }

        protected void AddEntity(Entity entity) {
            stage.Add(entity);
        }

        /// <summary>
        /// Moves the player toward the target by at most speed times Entity.PlaySpeed per call, and
        /// snaps to the target once within that distance. From (0, 0) to (10, 0) at speed 4 with
        /// PlaySpeed 1, the player moves to 4, then 8, and the remaining 2 then lands it on 10.
        /// </summary>
        protected void SetPlayerPosition(Vector2 targetPosition,float speed) {
            var disPos = targetPosition - player.position;
            var trueSpeed = speed * Entity.PlaySpeed;
            if (disPos.LengthSquared() > trueSpeed * trueSpeed) {
                player.position += disPos / disPos.Length() * trueSpeed;
            } else {
                player.position = targetPosition;
            }
        }

        /// <summary>
        /// Same stepping as SetPlayerPosition, for any Mover; a zero distance takes the else
        /// branch, so Length() is never zero in the division.
        /// </summary>
        protected void SetMoverPosition(Mover mover, Vector2 targetPosition, float speed) {
            var disPos = targetPosition - mover.position;
            var trueSpeed = speed * Entity.PlaySpeed;
            if (disPos.LengthSquared() > trueSpeed * trueSpeed) {
                mover.position += disPos / disPos.Length() * trueSpeed;
            } else {
                mover.position = targetPosition;
            }
        }

        /// <summary>
        /// Both camera helpers pass the player's gravityInvert flag, so gravity must be set before
        /// calling them.
        /// </summary>
        protected void InitCameraPosition(Vector2 viewPosition) {
            View.InitPosition(viewPosition, player.gravityInvert);
        }

        protected void SetCameraPosition(Vector2 targetPosition) {
            View.SetPosition(targetPosition, player.gravityInvert);
        }

        /// <summary>
        /// Returns a new list of every wall whose buttonId matches; it is empty when none match.
        /// </summary>
        protected List<VanishingWall> SearchVanishingWall(int id) {
            var vanishingWallList = new List<VanishingWall>();
            foreach (var vanishingWall in stage.vanishingWalls) {
                if (vanishingWall.buttonId == id) {
                    vanishingWallList.Add(vanishingWall);
                }
            }
            return vanishingWallList;
        }

        /// <summary>
        /// Returns the first door with that StageNum, or null if none has it.
        /// </summary>
        protected StageDoor SearchStageDoor(int id) {
            foreach (var stageDoor in stage.stageDoors) {
                if (stageDoor.StageNum == id) {
                    return stageDoor;
                }
            }
            return null;
        }

        /// <summary>
        /// Set once in the constructor; an iterator cannot be restarted, so replaying an event
        /// needs a new instance.
        /// </summary>
        public IEnumerator<EventManager.Message> Enumerator {
            get;
            private set;
        }
    }
}
