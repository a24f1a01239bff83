/*
 * Plays a short cutscene that opens every vanishing wall tied to one button id. It locks the
 * player, stops time, points the camera at the walls' average position and waits 50 updates. It
 * then moves each opened wall from the stage's foreground grid cell into its background cell, with
 * an opening effect and a sound. Finally it returns the camera to the player, waits another 50
 * updates, and restores control and time before ending. The walls are looked up only when the
 * iterator first runs, because stage is bound through RefInit after construction.
 */
using Microsoft.Xna.Framework;
using SharedProject1.effect.stage;
using SharedProject1.entity.mover;
using System.Collections.Generic;
using System.Linq;
using SharedProject1.sound;

namespace SharedProject1.stage_event {

    class DoorOpeningEvent : Event {
        private Vector2 position;
        private readonly int id;
        /// <summary>
        /// Filled by SetCameraPosition() and reused below, so the walls that framed the camera are
        /// the same walls that get opened.
        /// </summary>
        private List<VanishingWall> walls;

        public DoorOpeningEvent(int buttonId) {
            id = buttonId;
        }

        /// <summary>
        /// Sets the camera target to the mean of the matching walls' positions; walls at (32, 64)
        /// and (96, 64) sum to (128, 128), which divided by 2 gives (64, 64).
        /// </summary>
        private void SetCameraPosition() {
            walls = SearchVanishingWall(id);
            position = Vector2.Zero;
            foreach (var wall in walls) {
                position += wall.position;
            }
            position /= walls.Count;
        }

        public override IEnumerable<EventManager.Message> Update() {

            // Must run before SetCameraPosition(position) below, which reads the position computed
            // here.
            SetCameraPosition();

            //プレイヤーを操作不可能にする
            SetPlayerCanControl(false);
            //時を止める
            stage.BeginStopTimeEvent();
            //カメラにキーオブジェクトをみさせる
            SetCameraPosition(position);
            //少し待つ
            for (int i = 0; i < 50; ++i) {
                // Each yield is one EventManager.Update call, so this loop holds the camera on the
                // walls for 50 updates.
                yield return EventManager.Message.Running;
            }
            //ドア消滅
            foreach (var wall in walls) {
                // The wall is flagged open first so the Where and RemoveAll filters below can pick
                // it out of its cell. The cell is found by integer-dividing the pixel position by
                // chipSize: with a chipSize of 32, a wall at (70, 100) lands in row 3, column 2.
                wall.isOpen = true;
                // AddRange enumerates the lazy Where at once, so open walls are copied to the
                // background before RemoveAll deletes them from the foreground; in the other order
                // nothing would be copied. Every open VanishingWall in that cell is moved, not
                // only this one.
                stage.background[(int)wall.position.Y / stage.chipSize][(int)wall.position.X / stage.chipSize].AddRange(
                stage.foreground[(int)wall.position.Y / stage.chipSize][(int)wall.position.X / stage.chipSize].Where(
                    q => q is VanishingWall && (q as VanishingWall).isOpen));
                stage.foreground[(int)wall.position.Y / stage.chipSize][(int)wall.position.X / stage.chipSize].RemoveAll(
                    q => q is VanishingWall && (q as VanishingWall).isOpen);
                stage.AddEffect(new VanishingWallOpenEffect(wall.position));
            }
            // Played once after all walls are opened, not once per wall.
            Sound.OpenWall.Play();
            //カメラのもとにもどす
            SetCameraPosition(player.position);
            //少し待つ
            for (int i = 0; i < 50; ++i) {
                // A second 50-update pause with the camera back on the player, before control
                // returns.
                yield return EventManager.Message.Running;
            }
            //プレイヤーを操作可能にする
            SetPlayerCanControl(true);
            //時を進める
            stage.EndStopTimeEvent();

            // Control and time are restored before End, so the event EventManager pops next starts
            // with a movable player.
            yield return EventManager.Message.End;
        }
    }
}
