/*
 * Base for drawers that paint a brush-stroke scene transition in one fixed dark grey. Subclasses
 * draw the fade-in and fade-out from a 0–1 progress ratio: they place the moving image and a solid
 * cover. The wait phase fills the whole screen. The image is scaled once, at construction, to the
 * screen height, and DrawBrushImage and LinearInterpolation are the shared helpers subclasses use
 * to place and mirror it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.graphics;

namespace SharedProject1.effect.scene_change
{
    abstract class BrushDrawer
    {
        protected readonly Texture2D image = graphics.Art.BrushEffect;
        protected readonly Vector2 screenSize = Game1.ScreenSize;
        /// <summary>
        /// Used both as the cover fill and as the tint for the image, so the cover and the stroke
        /// match.
        /// </summary>
        protected readonly static Color EffectColor = new Microsoft.Xna.Framework.Color(64, 64, 64);

        protected readonly Vector2 imageDistSize;

        public BrushDrawer()
        {
            // Scales the image to the screen height and keeps its aspect ratio. E.g. a 512x256
            // image on a 1280x720 screen gives ratio 2.8125 and a 1440x720 destination size. The
            // field initializers above have already run at this point, so image and screenSize are
            // set.
            var imageDistHeight = screenSize.Y;
            var ratio = imageDistHeight / image.Height;
            this.imageDistSize = new Vector2(image.Width, image.Height) * ratio;
        }

        /// <summary>
        /// フェードインする場面で呼ばれ、描画を行います。
        /// </summary>
        /// <param name="spriteBatch"></param>
        /// <param name="ratio">タイマーの進行具合を表す割合です。0から1でフェードインの開始から終了を表します。</param>
        public abstract void DrawFadeIn(SpriteBatch spriteBatch, float ratio);

        /// <summary>
        /// 待機状態の場面で呼ばれ、描画を行います。
        /// </summary>
        /// <param name="spriteBatch"></param>
        public void DrawWait(SpriteBatch spriteBatch)
        {
            Rectangle dest = new Rectangle(0, 0, (int)screenSize.X, (int)screenSize.Y);
            Primitives2D.FillRectangle(spriteBatch, dest, EffectColor);
        }

        /// <summary>
        /// フェードアウトする場面で呼ばれ、描画を行います。
        /// </summary>
        /// <param name="spriteBatch"></param>
        /// <param name="ratio">タイマーの進行具合を表す割合です。0から1でフェードアウトの開始から終了を表します。</param>
        public abstract void DrawFadeOut(SpriteBatch spriteBatch, float ratio);

        /// <summary>
        /// image（高台エフェクト素材）を出力する際に呼びます。
        /// </summary>
        /// <param name="spriteBatch"></param>
        /// <param name="dest">出力先の位置（長方形の左上頂点）</param>
        /// <param name="dir">RightかLeft</param>
        protected void DrawBrushImage(SpriteBatch spriteBatch, Rectangle dest, Direction dir)
        {
            SpriteEffects spriteEffect;
            // Right mirrors the image horizontally and Left draws it as stored; any other value
            // throws ArgumentException.
            switch (dir)
            {
                case Direction.Right:
                    spriteEffect = SpriteEffects.FlipHorizontally;
                    break;
                case Direction.Left:
                    spriteEffect = SpriteEffects.None;
                    break;
                default:
                    throw new ArgumentException();
            }

            spriteBatch.Draw(image, dest, null, EffectColor, 0, Vector2.Zero, spriteEffect, 0);
        }

        protected enum Direction
        {
            Right, Left
        }

        /// <summary>
        /// Not clamped: ratio 0 gives start, 1 gives goal and 0.5 the midpoint, while values
        /// outside 0–1 extrapolate.
        /// </summary>
        protected static float LinearInterpolation(float start, float goal, float ratio)
        {
            return start + (goal - start) * ratio;
        }
    }

}
