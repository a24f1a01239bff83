/*
 * Covers the screen with a grid of square tiles that grow from nothing and later shrink away. Each
 * tile is delayed by how far it lies along a diagonal, so the pattern sweeps from one corner to
 * the opposite one. Every tile owns a FadeInOutProcessor. The effect's fade updates step all tiles
 * and report done only when every tile has finished, and Draw paints the tiles diagonal by
 * diagonal.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using SharedProject1.util;

namespace SharedProject1.effect.scene_change
{
    class IchimatsuEffect : SceneChangeEffect
    {
        private readonly Array2D<IchimatsuEffectParticle> tiles;
        public static readonly int Width = 16;
        private static readonly int AllFadeInTime = 50;
        private static readonly int AllWaitTime = 30;
        private static readonly int AllFadeOutTime = 50;

        public IchimatsuEffect() : base(AllWaitTime)
        {
            // The row count keeps tiles square for the screen's aspect ratio; a 1280x720 screen
            // gives round(0.5625 × 16) = 9 rows.
            int height = (int)Math.Round(Game1.ScreenSize.Y / Game1.ScreenSize.X * Width);
            int maxOrder = Width + height - 1;

            tiles = new Array2D<IchimatsuEffectParticle>(Width, height, (tileX, tileY) => {
                // order runs from 1 at tileX 0, tileY height-1 up to maxOrder at the opposite
                // corner. With 16x9 tiles, tile (15, 0) gets 15 + 8 + 1 = 24 = maxOrder, so its
                // delay is the full 50 frames, while tile (0, 8) gets (int)(50 / 24) = 2.
                int order = tileX + (height - 1 - tileY) + 1;
                float t = 1f * order / maxOrder;

                int fadeInWait = (int)(AllFadeInTime * t);
                int fadeOutWait = (int)(AllFadeOutTime * t);
                // Tiles next to each other differ in order by exactly one, so the two images
                // alternate like a checkerboard.
                Texture2D image = order % 2 == 0 ? 
                    graphics.Art.Ichimatsu_shuriken : graphics.Art.Ichimatsu_scroll;

                return new IchimatsuEffectParticle(tileX, tileY, fadeInWait, fadeOutWait, image);
            });
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            foreach (IchimatsuEffectParticle tile in FromLeftBottomSequence(tiles)) {
                tile.Draw(spriteBatch);
            }
        }

        protected override bool UpdateFadeIn()
        {
            bool finish = true;
            // Every tile must be stepped each frame, so the loop never stops early; &= only
            // gathers whether all tiles have ended.
            foreach (IchimatsuEffectParticle tile in tiles) {
                bool isEnd = tile.UpdateFadeIn();
                finish &= isEnd;
            }
            return finish;
        }

        protected override bool UpdateFadeOut()
        {
            bool finish = true;
            foreach (IchimatsuEffectParticle tile in tiles) {
                bool isEnd = tile.UpdateFadeOut();
                finish &= isEnd;
            }
            return finish;
        }

        /// <summary>
        /// 斜めの列ごとに要素を列挙します。
        /// </summary>
        private static IEnumerable<T> FromLeftBottomSequence<T>(Array2D<T> array2d)
        {
            int width = array2d.Width;
            int height = array2d.Height;
            int numLines = width + height - 1;
            for (int line = 0; line < numLines; line++) {
                int minX = Math.Max(0, line - (height - 1));
                int maxX = Math.Min(width - 1, line);
                for (int x = maxX; x >= minX; x--) {
                    int y = line - x;
                    yield return array2d[y, x];
                }
            }
        }
    }

    class IchimatsuEffectParticle
    {
        private readonly Vector2 pos;
        private readonly Texture2D texture;
        private readonly FadeInOutProcessor fadeInOutProcessor;

        /// <summary>
        /// Tile edge length: 1280 / 16 = 80, so 9 rows cover 720 pixels.
        /// </summary>
        private static readonly float goalSize = Game1.ScreenSize.X / IchimatsuEffect.Width;
        private static readonly int fadeInTime = 20;
        private static readonly int fadeOutTime = 20;
        /// <summary>
        /// Starts at 0, so a tile is invisible until its fade-in callback first runs. Between
        /// phases it keeps its last eased value.
        /// </summary>
        private float size;

        private static readonly Easing FadeInEasing = EasingDesign.Quart().Out()
            .StartGoal(0, goalSize).InputRange(0, fadeInTime);
        private static readonly Easing FadeOutEasing = EasingDesign.Quart().In()
            .StartGoal(goalSize, 0).InputRange(0, fadeOutTime);

        public IchimatsuEffectParticle(int tileX, int tileY, int firstWait, int secondWait, Texture2D texture)
        {
            // The position is the tile centre, which DrawWithSize uses as the anchor.
            this.pos = new Vector2(goalSize * (tileX + 0.5f), goalSize * (tileY + 0.5f));
            this.texture = texture;
            // FadeIn and FadeOut receive steps 1 to 20, so the last step reaches the end of the
            // 0–20 input range set above.
            this.fadeInOutProcessor = new FadeInOutProcessor(firstWait, secondWait, fadeInTime, fadeOutTime, FadeIn, FadeOut);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            Drawing.DrawWithSize(spriteBatch, texture, pos, new Vector2(size, size));
        }

        public bool UpdateFadeIn()
        {
            return fadeInOutProcessor.UpdateFadeIn();
        }

        public bool UpdateFadeOut()
        {
            return fadeInOutProcessor.UpdateFadeOut();
        }

        private void FadeIn(int t)
        {
            this.size = FadeInEasing.Value(t);
        }

        private void FadeOut(int t)
        {
            this.size = FadeOutEasing.Value(t);
        }
    }
}
