/*
 * Plays an MP recovery animation once on the player, rotated half a turn under inverted gravity. A
 * play-speed timer decides when the effect ends, and HasFinished exposes the same test publicly.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.entity;
using SharedProject1.entity.mover.player;
using SharedProject1.graphics;
using SharedProject1.stage;
using SharedProject1.util;
using System;

namespace SharedProject1.effect.stage
{
    class MPRecoveryEffect : StageEffect
    {
        private readonly ReversibleAnimation anime;

        private readonly Player player;

        private readonly int effectTimeLen;

        private float timer;

        public MPRecoveryEffect(Player player) : base(Depth.Front, new Vector2(32F))
        {
            this.player = player;
            Sprite mpSprite = Art.GetMPEffect;
            // This covers one pass of the animation, because each frame shows for 5 ticks; a
            // 6-frame sprite gives 30.
            this.effectTimeLen = mpSprite.NumFrame * 5;

            anime = new ReversibleAnimation(mpSprite, 5);
            anime.Loops = false;
        }

        protected override Vector2 EffectPos
        {
            get { return player.position; }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if(player.gravityInvert)
            {
                anime.sprite.orientation = (float)Math.PI;
            }
            else
            {
                anime.sprite.orientation = 0F;
            }
            anime.Draw(spriteBatch, player.position);
        }

        public override bool Update()
        {
            // The timer grows by the global play speed, so while that speed is 0 the effect never
            // finishes.
            timer += Entity.PlaySpeed;
            anime.Update();
            return HasFinished();
        }

        public bool HasFinished()
        {
            return timer >= effectTimeLen;
        }
    }
}
