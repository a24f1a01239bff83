/*
 * Base class for input UIs. It derives a base length from the screen width and a size setting, and
 * holds the player. It declares virtual input queries and draw methods whose defaults report no
 * input (zero vectors or false) and draw nothing, so a subclass overrides only what it supports.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using SharedProject1.entity.collision;
using SharedProject1.entity.mover.player;
using SharedProject1.graphics;
using SharedProject1.util;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace SharedProject1.ui {
    class UI {
        /// <summary>
        /// 基準長さ
        /// </summary>
        public int baseSize;
        /// <summary>
        /// UISize 0, 1 and 2 divide the screen width by 20, 18 and 16; with integer division, a
        /// 1280-pixel width gives 64, 71 and 80. Any other value leaves baseSize at 0.
        /// </summary>
        public UI() {
            switch(SettingData.Instance.UISize) {
                case 0:
                    baseSize = (int)Game1.ScreenSize.X / 20;
                    break;
                case 1:
                    baseSize = (int)Game1.ScreenSize.X / 18;
                    break;
                case 2:
                    baseSize = (int)Game1.ScreenSize.X / 16;
                    break;
            }
        }

        public int moveId;
    
        public entity.mover.player.Player player;

        public void SetPlayer(Player player) {
            this.player = player;
        }


        public virtual void Update() { }

        public virtual void Draw(SpriteBatch spriteBatch) { }

        /// <summary>
        /// マウスの位置を返す
        /// </summary>
        /// <returns></returns>
        public virtual Vector2 GetMousePosition() { return Vector2.Zero; }

        /// <summary>
        /// マウスの移動量の取得
        /// </summary>
        /// <returns></returns>
        public virtual Vector2 GetMouseVelocity() { return Vector2.Zero; }

        /// <summary>
        /// タッチされている方向を取得
        /// </summary>
        /// <returns></returns>
        public virtual Vector2 GetMovementDirection() { return Vector2.Zero; }
        /// <summary>
        /// 最後に押した方向を取得
        /// </summary>
        /// <returns></returns>
        public virtual Vector2 GetLastMovementDirection() { return Vector2.Zero; }

        /// <summary>
        /// スワイプされている方向を取得
        /// </summary>
        /// <returns></returns>
        public virtual Vector2 GetMovementDirectionBySwipe() { return Vector2.Zero; }

        /// <summary>
        /// マウスがクリックされたか？
        /// </summary>
        /// <returns></returns>
        public virtual bool WasMouseClicked() { return false; }

        /// <summary>
        /// マウスがクリックされてるか？
        /// </summary>
        /// <returns></returns>
        public virtual bool IsMouseClicked() { return false; }

        public virtual void DrawVirtualButtons(SpriteBatch spriteBatch) { }

        public virtual void DrawMouseCursor(SpriteBatch spriteBatch) { }
    }
}
