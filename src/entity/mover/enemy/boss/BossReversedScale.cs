/*
 * An invisible 16×16 hit area with HP chosen by the caller that can be hurt. Draw does nothing, so
 * only its collision box and health matter.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.entity.mover;
using SharedProject1.graphics;
using SharedProject1.stage;

namespace SharedProject1.entity.mover.enemy.boss
{
    class BossReversedScale : Enemy
    {
        public BossReversedScale(Stage stage, Vector2 position, float maxHp) : base(stage, maxHp)
        {
            SetSize(new Vector2(16, 16));
            this.position = position;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
        }

        public override bool CanBeHurt()
        {
            return true;
        }
    }
}
