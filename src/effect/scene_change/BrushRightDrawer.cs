/*
 * Draws the brush transition sweeping left to right. In both phases the scaled image's left edge
 * travels from one image width off the left side to the right edge of the screen. The solid color
 * trails behind the image on fade-in and lies ahead of it on fade-out.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.graphics;

namespace SharedProject1.effect.scene_change
{
    class BrushRightDrawer : BrushDrawer
    {

        public override void DrawFadeIn(SpriteBatch spriteBatch, float ratio)
        {
            //画像は左側に置きます（画像表示領域で一番左に高台がある）。
            var dstLeft = (int)LinearInterpolation(-imageDistSize.X, screenSize.X, ratio);
            var dstTop = 0;

            // With a 1440-wide image on a 1280-wide screen, ratio 0.5 gives dstLeft = -1440 + 2720
            // × 0.5 = -80.
            var dest = new Rectangle(
                dstLeft,
                dstTop,
                (int)imageDistSize.X,
                (int)imageDistSize.Y);
            DrawBrushImage(spriteBatch, dest, Direction.Right);

            //フェードインでは左側を隠します。
            Rectangle cover = new Rectangle(
                0, 
                0, 
                dstLeft, 
                (int)screenSize.Y);
            // At ratio 1 the cover spans the full screen width, matching the full-screen fill of
            // DrawWait that follows.
            Primitives2D.FillRectangle(spriteBatch, cover, EffectColor);
        }

        public override void DrawFadeOut(SpriteBatch spriteBatch, float ratio)
        {
            //画像は右側に置きます（画像表示領域で一番右に高台がある）。
            var dstLeft = (int)LinearInterpolation(-imageDistSize.X, screenSize.X, ratio);
            var dstTop = 0;

            var dest = new Rectangle(
                dstLeft,
                dstTop,
                (int)imageDistSize.X,
                (int)imageDistSize.Y);
            // Left leaves the image unmirrored, the opposite of the fade-in.
            DrawBrushImage(spriteBatch, dest, Direction.Left);

            //フェードアウトでは右側を隠します。
            Rectangle cover = new Rectangle(
                dstLeft + (int)imageDistSize.X,
                0,
                (int)screenSize.X - (dstLeft + (int)imageDistSize.X),
                (int)screenSize.Y);
            // At ratio 0 the image's right edge is at x 0, so the cover fills the whole screen and
            // continues the wait phase; it then shrinks as the image moves right.
            Primitives2D.FillRectangle(spriteBatch, cover, EffectColor);
        }
    }
}
