/*
 * Cuts a texture into a grid of equal chips and draws one chip by index with SpriteBatch. Index id
 * maps row-major: the column is id % spriteWidth and the row is id / spriteWidth, where
 * spriteWidth counts the chips across. Before drawing, the position is snapped to whole scaled
 * pixels measured from the view's corner. The shorter overloads fill in chip 0, the chip centre as
 * origin, and no flip.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.entity;
using SharedProject1.stage;

namespace SharedProject1.graphics
{
    internal class Sprite
    {
        private const int DefaultChipWidth = 16;
        private const int DefaultChipHeight = 16;
        private const int DefaultID = 0;

        public int ChipWidth { get; private set; }
        public int ChipHeight { get; private set; }

        /// <summary>
        /// 向き[ラジアン]
        /// </summary>
        public float orientation;

        private readonly Texture2D img;
        private readonly Effect effect;

        private readonly Vector2 chipSize;
        /// <summary>
        /// These are chip counts, not pixels; integer division drops a partial chip at the edge, so
        /// a 40-pixel-wide image with 16-pixel chips gives 2 across.
        /// </summary>
        private readonly int spriteWidth;
        private readonly int spriteHeight;

        public Sprite(Texture2D img)
            : this(img, DefaultChipWidth, DefaultChipHeight) { }
        public Sprite(Texture2D img, int chipWidth, int chipHeight)
        {
            this.img = img;
            ChipWidth = chipWidth;
            ChipHeight = chipHeight;
            this.chipSize = new Vector2(chipWidth, chipHeight);
            this.spriteWidth = img.Width / chipWidth;
            this.spriteHeight = img.Height / chipHeight;
            this.effect = null;
        }
        // The whole texture is one chip.
        public Sprite(Effect effect, int width, int height)
            : this(new Texture2D(Game1.Instance.GraphicsDevice, width, height), width, height)
        {
            this.effect = effect;
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 position, int id, Vector2 origin, SpriteEffects effect)
        {
            // With 4 chips per row and 16×16 chips, id 6 is column 2, row 1, so the source
            // rectangle starts at (32, 16).
            int x = id % spriteWidth;
            int y = id / spriteWidth;

            Rectangle source = new Rectangle(x * ChipWidth, y * ChipHeight, ChipWidth, ChipHeight);

            // Corner of the view in world units, with Y negated, shifted by origin so the snap
            // below is measured from the same point the sprite is drawn around.
            Vector2 viewLeftAndDown = new Vector2(
                View.ViewPosition.X * Game1.ScreenSize.X + origin.X,
                -View.ViewPosition.Y * Game1.ScreenSize.Y + origin.Y);

            float posScale = Entity.MAGNIFICATION * Entity.SpriteMagnification;
            float posX = (position.X - viewLeftAndDown.X) * posScale;
            float posY = (position.Y - viewLeftAndDown.Y) * posScale;
            // Rounds away from zero to a whole scaled pixel, then moves half a pixel further out.
            // For scale 2 and offset 3.3: 6.6 becomes 7, then 7.5, then 3.75 after dividing back.
            posX = (int)(posX + (posX >= 0 ? 0.5f : -0.5f));
            posY = (int)(posY + (posY >= 0 ? 0.5f : -0.5f));
            posX += posX >= 0 ? 0.5f : -0.5f;
            posY += posY >= 0 ? 0.5f : -0.5f;
            posX /= posScale;
            posY /= posScale;
            posX += viewLeftAndDown.X;
            posY += viewLeftAndDown.Y;

            Vector2 drawPos = new Vector2(posX, posY);
            // Rotation by orientation is applied around origin; the scale here stays 1.
            spriteBatch.Draw(img, drawPos, source,
                Color.White, orientation, origin, 1.0f, effect, 0);
        }
        public void Draw(SpriteBatch spriteBatch, Vector2 position, int id, Vector2 origin)
        {
            Draw(spriteBatch, position, id, origin, SpriteEffects.None);
        }
        public void Draw(SpriteBatch spriteBatch, Vector2 position, int id, SpriteEffects effect)
        {
            // The default origin is the chip centre, for example (8, 8) for 16×16 chips.
            Draw(spriteBatch, position, id, chipSize / 2, effect);
        }
        public void Draw(SpriteBatch spriteBatch, Vector2 position, Vector2 origin, SpriteEffects effect) 
        {
            Draw(spriteBatch, position, DefaultID, origin, effect);
        }
        public void Draw(SpriteBatch spriteBatch, Vector2 position, int id)
        {
            Draw(spriteBatch, position, id, chipSize / 2, SpriteEffects.None);
        }
        public void Draw(SpriteBatch spriteBatch, Vector2 position, Vector2 origin)
        {
            Draw(spriteBatch, position, DefaultID, origin, SpriteEffects.None);
        }
        public void Draw(SpriteBatch spriteBatch, Vector2 position, SpriteEffects effect)
        {
            Draw(spriteBatch, position, DefaultID, chipSize / 2, effect);
        }
        public void Draw(SpriteBatch spriteBatch, Vector2 position)
        {
            Draw(spriteBatch, position, DefaultID, chipSize / 2, SpriteEffects.None);
        }

        public Texture2D Image { get { return img; } }

        /// <summary>
        /// This is the total chip count, so valid ids run from 0 to NumFrame - 1;
        /// ReversibleAnimation uses that upper bound for full-sheet loops.
        /// </summary>
        public int NumFrame { get { return spriteWidth * spriteHeight; } }

    }
}
