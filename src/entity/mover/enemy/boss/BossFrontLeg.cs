/*
 * A boss front leg that cannot be hurt, passes through walls and picks its sprite by form. Draw
 * offsets the sprite by a fixed 24-unit arm and uses the public flipBody, which this class never
 * sets.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.graphics;
using SharedProject1.stage;
using System;

namespace SharedProject1.entity.mover.enemy.boss
{
    class BossFrontLeg : Enemy
    {
        public SpriteEffects flipBody;

        public BossFrontLeg(Stage stage, bool isFirstForm,  Vector2 position) : base(stage, 100f)
        {
            this.position = position;
            this.canHitWall = false;

            if (isFirstForm)
            {
                sprite = Art.BossFrontLeg;
            }
            else
            {
                sprite = Art.BossFrontLeg2;
            }
        }

        private Vector2 GetPositionOfRoot()
        {
            // This is a 24-long vector at orientation − π/2. At orientation 0 it is (0, −24), so
            // Draw places the sprite at position + (0, 24).
            return new Vector2((float)Math.Cos(orientation - Math.PI / 2) * 24f, (float)Math.Sin(orientation - Math.PI / 2) * 24f);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            sprite.Draw(spriteBatch, position - GetPositionOfRoot(), flipBody);
        }

        public override bool CanBeHurt()
        {
            return false;
        }
    }
}
