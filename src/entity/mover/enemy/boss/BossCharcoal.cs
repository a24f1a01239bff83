/*
 * A falling fire projectile that can never be hurt. It deals 1 damage on touch, moves under
 * AIMoveWithGravity and also carries AIVanishWithPiller. Each update runs the base update, spins
 * the sprite, then moves.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.entity.mover.ai;
using SharedProject1.entity.mover.player;
using SharedProject1.graphics;
using SharedProject1.stage;
using System;

namespace SharedProject1.entity.mover.enemy.boss
{
    class BossCharcoal : Enemy
    {
        public bool IsRed { get; }

        private const int DAMAGE = 1;

        public BossCharcoal(Stage stage, Vector2 position, Vector2 velocity, bool isRed) : base(stage, 1000f)
        {
            this.IsRed = isRed;

            this.position = position;
            this.velocity = velocity;

            sprite = Art.BossFireBall;
            SetSize(new Vector2(32, 22));

            AddAI(new AITouchDamage(this, DAMAGE));
            AddAI(new AIMoveWithGravity(this));
            AddAI(new AIVanishWithPiller(this));
        }

        public override void Update()
        {
            base.Update();

            // This is a quarter turn per update and is not scaled by PlaySpeed, so the spin rate
            // depends only on how often Update is called.
            sprite.orientation += (float)Math.PI / 2f;

            UpdatePosition();
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            sprite.Draw(spriteBatch, position);
        }

        public override bool CanBeHurt()
        {
            return false;
        }
    }
}
