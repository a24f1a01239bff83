/*
 * A short sword swing that follows the player. The constructor sizes the hit body toward the side
 * the player faces, chooses one of two swing animations and adds AISwingSword. That AI pins the
 * sword beside the player and, once the swing interval has passed, expires player.sword and clears
 * the reference. After one unit of play time, Update adds a damage AI so enemies start taking
 * hits.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.entity.collision;
using SharedProject1.entity.mover.ai;
using SharedProject1.entity.mover.player;
using SharedProject1.game_parameter;
using SharedProject1.graphics;
using SharedProject1.sound;
using System;

namespace SharedProject1.entity.mover.item
{
    class NinjaSword : Weapon
    {
        public enum SwingType {A, B} 
        private Player player;
        private float ATK = GameParameter.Player.sword.atk;
        private float SWING_NINJA_SWORD = GameParameter.Player.sword.swingInterval;
        private float timer;
        private bool isAggressive;
        private readonly Animation swingAnime;

        public NinjaSword(SharedProject1.stage.Stage stage, Player player, SwingType swingType) : base(stage)
        {
            this.player = player;
            sprite = Art.NinjaSword;
            SetSize(new Vector2(32, 16));
            // The XOR is needed because Draw rotates the sprite by pi under inverted gravity,
            // which swaps left and right in body space. The body reaches 12 units toward the
            // facing side and 3 behind.
            if (player.lookLeft ^ player.gravityInvert)
            {
                // Under inverted gravity the vertical range moves by one unit, from -7..8 to
                // -8..7.
                body.LeftTop = new Vector2(-12, player.gravityInvert ? -8 : -7);
                body.RightBottom = new Vector2(3, player.gravityInvert ? 7 : 8);
            }
            else
            {
                body.LeftTop = new Vector2(-3, player.gravityInvert ? -8 : -7);
                body.RightBottom = new Vector2(12, player.gravityInvert ? 7 : 8);
            }

            // The int cast is applied before the division, so the frame time uses integer
            // division; for example, an interval of 18.7 gives 18 / 4 = 4.
            if (swingType == SwingType.A)
                swingAnime = new Animation(sprite, (int)SWING_NINJA_SWORD / 4, 0, 3, 3);
            if (swingType == SwingType.B)
                swingAnime = new Animation(sprite, (int)SWING_NINJA_SWORD / 4, 4, 7, 7);
            AddAI(new AISwingSword(this, player));
            Sound.Sword.Play();
        }

        public override void Update()
        {
            timer += Entity.PlaySpeed;
            base.Update();

            // Damage begins once the timer reaches 1. isAggressive makes sure the damage AI is
            // added only once.
            if(timer >= 1 && !isAggressive)
            {
                isAggressive = true;
                AddAI(new AIDamageToEnemy(this, ATK));
            }

            swingAnime.Update();
        }

        private class AISwingSword : AI
        {
            private Player player;
            private float vanishTimer;
            private float SWING_NINJA_SWORD = GameParameter.Player.sword.swingInterval;

            public AISwingSword(Mover mover, Player player) : base(mover)
            {
                this.player = player;
            }

            public override void Update()
            {
                // Offsets 8 units toward the facing side, using the same XOR as the body so that
                // inverted gravity mirrors the offset.
                mover.position = player.position + new Vector2((player.lookLeft ^ player.gravityInvert) ? -8 : 8, 0);
                // Copying the player's velocity and acceleration makes the sword move the same way
                // the player does.
                mover.velocity = player.velocity;
                mover.acceleration = player.acceleration;

                vanishTimer += Entity.PlaySpeed;

                // The timer counts play time, so with an interval of 20 the swing ends on the
                // first update after 20 units have passed.
                if(vanishTimer > SWING_NINJA_SWORD)
                {
                    player.sword.isExpired = true;
                    player.sword = null;
                }
            }
        }

        public override Box AttackHitBox()
        {
            // The whole body is the attack area, with no margin added.
            return Body;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // Rotating by pi turns the sword upside down to match the inverted player, while the
            // horizontal flip still follows lookLeft alone.
            if (player.gravityInvert)
                sprite.orientation = (float)Math.PI;
            else
                sprite.orientation = 0;
            swingAnime.Draw(spriteBatch, position, player.lookLeft ? SpriteEffects.FlipHorizontally : SpriteEffects.None);
        }
    }
}
