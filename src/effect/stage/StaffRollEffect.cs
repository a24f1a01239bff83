/*
 * Draws one credit line in world space relative to the view, and either scrolls it up, scrolls it
 * to a stop point, or holds it still, depending on Move. Align sets the text origin once at
 * construction. Update moves the line and removes it once it is more than 640 units above the
 * view.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.entity;
using SharedProject1.graphics;
using SharedProject1.stage;
using System;

namespace SharedProject1.effect.stage
{
    class StaffRollEffect : StageEffect
    {
        private String name;
        private Vector2 position, center;
        private Move move;

        public enum Move
        {
            BottomToTop,
            BottomToCenter,
            Center
        }
        public enum Align
        {
            Left, Center, Right
        }

        public StaffRollEffect(String name, Align align, Move move) : base(Depth.Back, new Vector2(256, 1024))
        {
            this.name = name;
            this.move = move;
            position = View.GetViewPosition();
            switch (move)
            {
                case Move.BottomToTop:
                case Move.BottomToCenter:
                    // The line starts half a screen height below the view position, converted to
                    // world units by dividing by MAGNIFICATION.
                    position.Y += Game1.ScreenSize.Y / (Entity.MAGNIFICATION) / 2;
                    break;
                case Move.Center:
                    position.Y -= 10;
                    break;
            }
            switch (align)
            {
                case Align.Left:
                    center = Art.Font.MeasureString(this.name);
                    // The measured size is overwritten here, so Left uses origin (-32, 0) and the
                    // text begins to the right of position.
                    center = Vector2.Zero - new Vector2(32, 0);
                    break;
                case Align.Center:
                    center = Art.Font.MeasureString(this.name) / 2;
                    break;
                case Align.Right:
                    center = Art.Font.MeasureString(this.name) + new Vector2(32, 0);
                    break;
            }
            // Only the horizontal origin is kept, so the top of every line sits at position.Y.
            center.Y = 0f;
        }
        protected override Vector2 EffectPos
        {
            get { return position; }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.DrawString(Art.Font, name, position, Color.White, 0F, center, 0.3F, SpriteEffects.None, 0);
        }

        public override bool Update()
        {
            switch (this.move)
            {
                case Move.BottomToTop:
                    position.Y -= 0.25f;
                    break;
                case Move.BottomToCenter:
                    // The line stops rising once it is at or above 10 units over the view's Y,
                    // which matches the start height used by Center.
                    if (position.Y > View.GetViewPosition().Y - 10)
                        position.Y -= 0.25f;
                    break;
            }
            return position.Y < View.GetViewPosition().Y - 640;
        }
    }
}
