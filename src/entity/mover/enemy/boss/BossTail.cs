/*
 * A hurtable boss tail segment that passes through walls and moves through its base update. It
 * draws with its own orientation, flipping the sprite vertically when it points leftward.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.graphics;
using SharedProject1.stage;

namespace SharedProject1.entity.mover.enemy.boss
{
    class BossTail : Enemy
    {
        public SpriteEffects flipBody;
        public static readonly float BodyTailLength = 30f;

        public BossTail(Stage stage, Vector2 position, bool isFirstForm, float maxHp) : base(stage, maxHp)
        {
            SetSize(new Vector2(32, 32));
            this.position = position;
            this.canHitWall = false;

            if (isFirstForm)
            {
                sprite = Art.BossTail;
            }
            else
            {
                sprite = Art.BossTail2;
            }

            // The collision body is a box from (−11, −8) to (11, 8), which is narrower than the
            // 32×32 passed to SetSize.
            body.LeftTop = new Vector2(-11f, -8f);
            body.RightBottom = new Vector2(11f, 8f);
        }

        public override void Update()
        {
            base.Update();

            UpdatePosition();
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            sprite.orientation = orientation;
            // The sprite flips when the orientation is beyond ±2π/3 and clears within ±π/3.
            // Between these bands flipBody keeps its last value, so a tail wobbling near vertical
            // does not flicker.
            if (orientation > 2*System.Math.PI/3 || orientation < -2 * System.Math.PI / 3)
            {
                flipBody = SpriteEffects.FlipVertically;
            }
            else if (orientation < System.Math.PI / 3 && orientation > -System.Math.PI / 3)
            {
                flipBody = SpriteEffects.None;
            }
            sprite.Draw(spriteBatch, position, flipBody);
        }

        public override bool CanBeHurt()
        {
            return true;
        }
    }
}
