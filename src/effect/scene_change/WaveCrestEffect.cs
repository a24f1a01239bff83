/*
 * Fills the screen with staggered rows of half-circle sprites that rise from below the screen to
 * their places and later sink back. Each sprite has its own FadeInOutProcessor, with a delay set
 * by its row. On fade-in the bottom row starts at once and the top row 60 frames later, and on
 * fade-out the order is reversed. The effect's fade updates step every sprite and end when all of
 * them have finished.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using SharedProject1.util;

namespace SharedProject1.effect.scene_change
{
    class WaveCrestEffect : SceneChangeEffect
    {
        private readonly Array2D<WaveCrestEffectParticle> tiles;

        private static readonly int AllFadeInTime = 60;
        private static readonly int AllWaitTime = 30;
        private static readonly int AllFadeOutTime = 60;

        public WaveCrestEffect() : base(AllWaitTime)
        {
            var imageWidth = WaveCrestEffectParticle.goalSize.X;
            var imageHeight = WaveCrestEffectParticle.goalSize.Y;

            // On a 1280x720 screen goalSize is 128x64, giving 1280 / 128 + 1 = 11 columns and 720
            // / 32 + 2 = 24 rows. Rows are half a sprite height apart, so they overlap, and the
            // extra column and rows extend past the screen edges.
            int tileNumWidth = (int)(Game1.ScreenSize.X / imageWidth) + 1;
            int tileNumHeight = (int)(Game1.ScreenSize.Y / (imageHeight / 2)) + 2;

            this.tiles = new Array2D<WaveCrestEffectParticle>(tileNumWidth, tileNumHeight, (tileX, tileY) =>
            {
                Vector2 pos = new Vector2(imageWidth * tileX, imageHeight / 2 * tileY);
                // Even rows shift right by half a sprite, so neighbouring rows interleave.
                if (tileY % 2 == 0) {
                    pos.X += imageWidth / 2;
                }

                // tileNumHeight is at least 2, so the divisor is never zero. t is 1 for row 0 and
                // 0 for the last row; e.g. row 23 of 24 gets a fade-in delay of 0 and a fade-out
                // delay of 60.
                float t = 1f * (tileNumHeight - 1 - tileY) / (tileNumHeight - 1);
                int fadeInWait = (int)(AllFadeInTime * t);
                int fadeOutWait = (int)(AllFadeOutTime * (1 - t));

                return new WaveCrestEffectParticle(pos, fadeInWait, fadeOutWait);
            });
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            foreach (WaveCrestEffectParticle tile in tiles) {
                tile.Draw(spriteBatch);
            }
        }

        protected override bool UpdateFadeIn()
        {
            bool finish = true;
            foreach (WaveCrestEffectParticle tile in tiles)
            {
                bool isEnd = tile.UpdateFadeIn();
                finish &= isEnd;
            }
            return finish;
        }

        protected override bool UpdateFadeOut()
        {
            bool finish = true;
            foreach (WaveCrestEffectParticle tile in tiles)
            {
                bool isEnd = tile.UpdateFadeOut();
                finish &= isEnd;
            }
            return finish;
        }
    }

    class WaveCrestEffectParticle
    {
        public static readonly Vector2 goalSize = new Vector2(1f, 0.5f) * Game1.ScreenSize.X / 10f;
        private static readonly int fadeInTime = 15;
        private static readonly int fadeOutTime = 15;
        private static readonly Texture2D texture = graphics.Art.HalfCircle;
        /// <summary>
        /// Sprites are drawn centred on pos, so a centre one sprite height below the screen leaves
        /// the whole sprite off screen. With a height of 720 and a sprite of 64, y 784 puts the top
        /// edge at 752.
        /// </summary>
        private static readonly float startPosY = Game1.ScreenSize.Y + goalSize.Y;

        private readonly FadeInOutProcessor fadeinoutProcessor;
        /// <summary>
        /// Not readonly, because the fade callbacks assign pos.Y directly; X stays at the goal
        /// column.
        /// </summary>
        private Vector2 pos;
        private readonly Easing fadeInEasing, fadeOutEasing;

        public WaveCrestEffectParticle(Vector2 goalPos, int firstWait, int secondWait)
        {
            this.pos = new Vector2(goalPos.X, startPosY);
            // Built from this.pos.Y, which still holds startPosY here, so fade-in moves from below
            // the screen to goalPos.Y and fade-out moves the other way.
            this.fadeInEasing = EasingDesign.Quart().Out()
                .StartGoal(this.pos.Y, goalPos.Y).InputRange(0, fadeInTime);
            this.fadeOutEasing = EasingDesign.Quart().In()
                .StartGoal(goalPos.Y, this.pos.Y).InputRange(0, fadeOutTime);

            this.fadeinoutProcessor = new FadeInOutProcessor(firstWait, secondWait, fadeInTime, fadeOutTime, FadeIn, FadeOut);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            Drawing.DrawWithSize(spriteBatch, texture, pos, goalSize);
        }

        public bool UpdateFadeIn()
        {
            return this.fadeinoutProcessor.UpdateFadeIn();
        }

        public bool UpdateFadeOut()
        {
            return this.fadeinoutProcessor.UpdateFadeOut();
        }

        private void FadeIn(int t)
        {
            this.pos.Y = this.fadeInEasing.Value(t);
        }

        private void FadeOut(int t)
        {
            this.pos.Y = this.fadeOutEasing.Value(t);
        }
    }
}
