/*
 * A short-lived fire ball pinned to the boss head's mouth. Its nested AI copies the mouth position
 * into it on every AI update. Update counts a timer down by PlaySpeed and expires the ball once
 * the timer drops below zero. The ball cannot be hurt and spins a quarter turn on each draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.entity.mover.ai;
using SharedProject1.entity.mover.player;
using SharedProject1.graphics;
using SharedProject1.stage;

namespace SharedProject1.entity.mover.enemy.boss
{
    class BossFireBall : Enemy
    {
        private float timer = 0f;
        private const int DAMAGE = 1;

        public BossFireBall(Stage stage, BossHead head, bool isFirstForm) : base(stage, 100f)
        {
            sprite = Art.BossFireBall;
            SetSize(new Vector2(32, 22));

            if (isFirstForm)
            {
                // At PlaySpeed 1 a first-form ball lives 151 updates: after 150 the timer is
                // exactly 0, which is not below zero.
                timer = 150f;
            }
            else
            {
                timer = 90f;
            }

            AddAI(new AIChaseBossMouth(this, head));
        }

        public override void Update()
        {
            base.Update();
            UpdatePosition();

            timer -= PlaySpeed;
            if (timer < 0)
            {
                isExpired = true;
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            sprite.orientation += (float)System.Math.PI / 2f;
            sprite.Draw(spriteBatch, position);
        }

        public override bool CanBeHurt()
        {
            return false;
        }

        private class AIChaseBossMouth : AI
        {
            private BossHead head;

            public AIChaseBossMouth(Mover mover, BossHead head) : base(mover)
            {
                this.head = head;
            }

            public override void Update()
            {
                // The position is overwritten rather than steered, so the ball follows the mouth
                // exactly.
                mover.position = head.GetMouthPosition();
            }
        }
    }
}
