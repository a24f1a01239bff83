/*
 * A boss hind leg that cannot be hurt, ignores walls and chooses its sprite by form. It is drawn
 * 24 units off its position, with the public flipBody set only from outside this class.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.graphics;
using SharedProject1.stage;
using System;

namespace SharedProject1.entity.mover.enemy.boss
{
    class BossHindLeg : Enemy
    {
        public SpriteEffects flipBody;

        public BossHindLeg(Stage stage, bool isFirstForm, Vector2 position) : base(stage, 100f)
        {
            this.position = position;
            this.canHitWall = false;

            if (isFirstForm)
            {
                sprite = Art.BossHindLeg;
            }
            else
            {
                sprite = Art.BossHindLeg2;
            }
        }

        private Vector2 GetPositionOfRoot()
        {
            // The vector points along orientation − π/2 with length 24. For example, orientation 0
            // gives (0, −24), and subtracting it in Draw shifts the sprite 24 down.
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
