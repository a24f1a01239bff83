/*
 * Flashes a screen-centered image when time is stopped. It pops the image up to full size, then
 * slowly enlarges it while fading it out. The effect counts plain updates and ends after 51 of
 * them, and it sizes itself from the screen size rather than world positions.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.graphics;
using SharedProject1.stage;

namespace SharedProject1.effect.stage
{
    class StopTimeEffect : ScreenEffect
    {
        private int timer;

        public StopTimeEffect() : base(Depth.Back)
        {
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            Color color = Color.White;
            // All four channels get the same value, which fades the image toward transparent
            // black.
            int c = (int)(255 * CalcAlphaRatio(timer));
            color.R = (byte)c;
            color.G = (byte)c;
            color.B = (byte)c;
            color.A = (byte)c;

            float ratio = CalcSizeRatio(timer);
            int w = (int)Game1.ScreenSize.X;
            int h = (int)Game1.ScreenSize.Y;
            int middleX = w / 2;
            int middleY = h / 2;


            Texture2D texture = Art.StopTimeEffect;
            int scaleW = (int)(texture.Width * 3 * ratio);
            int scaleH = (int)(texture.Height * 3 * ratio);
            Rectangle rect = new Rectangle(middleX - scaleW / 2, middleY - scaleH / 2, scaleW, scaleH);
            spriteBatch.Draw(Art.StopTimeEffect, rect, color);
        }

        private static float CalcSizeRatio(float t)
        {
            if (t < 5)
            {
                // The size grows from 0 to full over the first 5 updates, then reaches 1.1 at
                // update 50; for example, t=27.5 gives 1.05.
                return t / 5;
            }
            float x = (t - 5) / 45;
            return 1.0f + x / 10;
        }

        private static float CalcAlphaRatio(float t)
        {
            if (t < 5)
            {
                return 1;
            }
            else
            {
                float x = (t - 5) / 45;
                // The image is fully opaque for 5 updates, then fades linearly to 0 at update 50;
                // for example, t=27.5 gives 0.5, so c=127.
                return 1f - x;
            }
        }

        public override bool Update()
        {
            timer++;
            if (timer > 50)
            {
                return true;
            }
            return false;
        }
    }
}
