/*
 * Whitens the screen with a rectangle whose color channels and alpha all climb by one per frame
 * during fade-in and drop by one per frame during fade-out, with a 30-frame hold between them.
 */
using Microsoft.Xna.Framework;                  // Vector2
using Microsoft.Xna.Framework.Graphics;         // SpriteBatch

using SharedProject1.graphics;                  // Primitives2D

namespace SharedProject1.effect.scene_change
{
    /// <summary>
    /// 白飛エフェクトクラス。
    /// </summary>
    class ShirotobiEffect : SceneChangeEffect
    {
        private int alpha = 0;

        private static readonly int FadeInTime = 300;
        private static readonly int AllWaitTime = 30;
        private static readonly int FadeOutTime = 255;


        private int timer = 0;



        public ShirotobiEffect() : base(AllWaitTime) { }

        // 描画します。
        public override void Draw(SpriteBatch spriteBatch)
        {
            // Equal color and alpha channels make this the premultiplied form of white at that
            // opacity.
            Primitives2D.FillRectangle(spriteBatch, 
                new Rectangle(0, 0, (int)Game1.ScreenSize.X, (int)Game1.ScreenSize.Y),
                new Color(alpha,alpha,alpha,alpha));
        }

        // 不透明度上げ
        protected override bool UpdateFadeIn()
        {
            if (alpha < 255) {
                alpha++;
            }

            // timer is checked before the increment, so fade-in reports done on the 302nd call,
            // after alpha caps at 255 on the 255th. The reset lets fade-out count from 0 and
            // finish on its 257th call.
            if (timer > FadeInTime) {
                timer = 0;
                return true;
            }
            timer++;
            return false;
        }

        // 不透明度下げ
        protected override bool UpdateFadeOut()
        {
            if (alpha > 0) {
                alpha--;
            }

            if (timer > FadeOutTime) {
                timer = 0;
                return true;
            }
            timer++;
            return false;
        }
    }
}
