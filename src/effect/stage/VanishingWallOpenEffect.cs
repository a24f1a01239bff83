/*
 * Puffs four smoke particles on a small circle around an opening wall and fades them out together.
 * The particles are staggered by pre-advancing their animations at construction. Both that
 * pre-advance and every later particle update run at play speed 1, and the effect always ends
 * after 48 updates.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.entity;
using SharedProject1.graphics;
using SharedProject1.stage;
using SharedProject1.util;
using System;
using System.Collections.Generic;

namespace SharedProject1.effect.stage
{
    class VanishingWallOpenEffect : StageEffect
    {
        private class VanishingWallOpenEffectParticle
        {
            private readonly Vector2 pos;

            private readonly ReversibleAnimation anime;

            public VanishingWallOpenEffectParticle(Vector2 pos, int idlingFrame)
            {
                this.pos = pos;
                this.anime = new ReversibleAnimation(Art.Smoke, 6);
                this.anime.Loops = false;
                Idling(this.anime, idlingFrame);
            }

            public void Update()
            {
                anime.Update();
            }

            public void Draw(SpriteBatch spriteBatch, float alpha)
            {
                Action drawer = () => anime.Draw(spriteBatch, pos);
                Drawing.DrawLucent(spriteBatch, alpha, drawer);
            }

            private static void Idling(ReversibleAnimation anime, int frame)
            {
                // Temporarily forces the shared global play speed to 1 so that each pre-advance
                // step moves exactly one tick, then restores the previous value after the loop.
                float playSpeedBak = Entity.PlaySpeed;
                Entity.PlaySpeed = 1F;
                for(int i=0;i<frame;i++)
                {
                    anime.Update();
                }
                Entity.PlaySpeed = playSpeedBak;
            }
        }

        static private readonly Vector2 Size = new Vector2(32F);

        /// <summary>
        /// Alpha eases from 1 to 0 over an input range of 50 (8 × 6 + 2), while the effect is
        /// removed at count 48.
        /// </summary>
        private static readonly Easing easingAlpha = EasingDesign.Quad().Out().InputRange(8 * 6 + 2).StartGoal(1F, 0F);

        private readonly Vector2 center;
        private int count;
        private readonly List<VanishingWallOpenEffectParticle> particles = new List<VanishingWallOpenEffectParticle>();

        public VanishingWallOpenEffect(Vector2 pos) : base(Depth.Front, Size)
        {
            center = pos;
            for (int i = 0; i < 4; i++)
            {
                Vector2 p = MyRandom.OnCircle(10F, pos);
                // Particle i starts 8 × i ticks into its animation, so the four are offset by 0,
                // 8, 16 and 24 ticks.
                particles.Add(new VanishingWallOpenEffectParticle(p, 8 * i));
            }
        }

        protected override Vector2 EffectPos
        {
            get { return center; }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            float alpha = easingAlpha.Value(count);
            foreach (var particle in particles)
            {
                particle.Draw(spriteBatch, alpha);
            }
        }

        public override bool Update()
        {
            float playSpeedBak = Entity.PlaySpeed;
            Entity.PlaySpeed = 1F;

            foreach(var particle in particles)
            {
                particle.Update();
            }
            // The speed is restored before counting, so the caller's play speed is unchanged after
            // Update returns.
            Entity.PlaySpeed = playSpeedBak;


            count++;
            return count >= 8 * 6;
        }
    }
}
