/*
 * Plays a short animation on the player after an ability gain, rotated half a turn when gravity is
 * inverted and following the player every frame. Update advances a timer by the global play speed
 * and ends the effect once the timed span has passed or as soon as the player starts gliding.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.entity;
using SharedProject1.entity.mover.player;
using SharedProject1.graphics;
using SharedProject1.stage;
using System;

namespace SharedProject1.effect.stage
{
    class AbilityUpEffect : StageEffect
    {
        private readonly Animation anime;

        private readonly Player player;

        private readonly int effectTimeLen;

        private float timer;

        public AbilityUpEffect(Player player) : base(Depth.Front, new Vector2(32F))
        {
            this.player = player;
            Sprite abilityUpSprite = Art.AbilityUpEffect;
            // This covers two full passes of the animation, because each frame shows for 3 ticks;
            // a 4-frame sprite gives 4 × 3 × 2 = 24.
            this.effectTimeLen = abilityUpSprite.NumFrame * 3 * 2;

            anime = new Animation(abilityUpSprite, 3);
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
            timer += Entity.PlaySpeed;
            anime.Update();
            return (timer >= effectTimeLen || player.isGliding);
        }

        protected override Vector2 EffectPos
        {
            get { return player.position; }
        }
    }
}
