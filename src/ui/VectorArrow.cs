/*
 * Draws an arrow texture that fades out. setVisible sets its brightness to 200, and each Update
 * lowers it by 8 down to 0. Draw renders the texture rotated about its center at twice its size,
 * with that brightness in the red, green and blue channels.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.graphics;
using System;

namespace SharedProject1.ui {
    class VectorArrow {

        private Texture2D texture;

        private BlendState blendState = new BlendState();

        private float angle;

        private int alpha;
        private Color alphaColor;

        public VectorArrow() {
            texture = Art.VectorArrow;
            blendState.ColorSourceBlend = Blend.Zero;
            // The alpha channel stays at 1; Update changes only red, green and blue.
            alphaColor = new Color(255, 255, 255, 1);
        }

        public void Update() {
            // Starting from 200, it reaches 0 after 25 updates; Math.Max keeps it from going
            // negative before the byte cast.
            alpha = Math.Max(0, alpha - 8);
            alphaColor.R = (byte)alpha;
            alphaColor.G = (byte)alpha;
            alphaColor.B = (byte)alpha;
        }

        public void setVisible() {
            alpha = 200;
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 center, float rotation) {
            int centerX = texture.Width / 2;
            int centerY = texture.Height / 2;
            // Adds a quarter turn to the given rotation.
            angle = rotation + (float)(Math.PI / 2);

            spriteBatch.Draw(texture, center, null, alphaColor, angle, new Vector2(centerX, centerY), 2.0f * Vector2.One, SpriteEffects.None, 0);
        }
    }
}
