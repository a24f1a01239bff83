/*
 * Plays a magic animation behind the player, offset toward their feet during a jump, and moves it
 * to the other side with a half-turn rotation when gravity is inverted. It ends once the player is
 * no longer rising, which means on landing, on a ladder, when moving with gravity, or at death.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.entity.mover.player;
using SharedProject1.graphics;
using SharedProject1.stage;
using System;
using System.Diagnostics.Contracts;

namespace SharedProject1.effect.stage
{
    class JumpMagicEffect : StageEffect
    {
        private readonly Animation anime;
        private readonly Player player;

        public JumpMagicEffect(Player player) : base(Depth.Back, new Vector2(32f))
        {
            this.player = player;
            anime = new Animation(Art.JumpMagic, 3);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (player.gravityInvert)
            {
                anime.sprite.orientation = (float)Math.PI;
            }
            else
            {
                anime.sprite.orientation = 0F;
            }

            anime.Draw(spriteBatch, PlayerBackPosition);
        }

        private Vector2 PlayerBackPosition
        {
            get
            {
                // The offset is the ninja chip height minus 6, applied downward under normal
                // gravity and upward when gravity is inverted.
                float sign = player.gravityInvert ? -1 : +1;
                return player.position + sign * new Vector2(0, Art.Ninja.ChipHeight - 6);
            }
        }

        public override bool Update()
        {
            anime.Update();
            return MeetsFinishCondition();
        }

        protected override Vector2 EffectPos
        {
            get { return player.position; }
        }

        private bool MeetsFinishCondition()
        {
            bool isAirborne = !player.landing && !player.climbingLadder;
            // Falling means velocity pointing along gravity: positive Y normally and negative Y
            // when inverted. Zero velocity counts as not falling.
            bool isFalling = player.gravityInvert ? player.velocity.Y < 0 : player.velocity.Y > 0;
            return !isAirborne || isFalling || player.IsDead();
        }
    }
}
