/*
 * Sparkles around a falling item until the item expires. On a fixed interval of play-speed time it
 * spawns a particle at a random spot near the item; each particle plays its glitter animation once
 * and is dropped when it finishes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.entity;
using SharedProject1.entity.mover.item;
using SharedProject1.graphics;
using SharedProject1.stage;
using SharedProject1.util;
using System.Collections.Generic;

namespace SharedProject1.effect.stage
{
    class ItemGlitterEffect : StageEffect
    {
        private class ItemGlitterEffectParticle
        {
            private static readonly int AnimeInterval = 3;

            private readonly ReversibleAnimation anime;
            private readonly Vector2 pos;

            public ItemGlitterEffectParticle(Vector2 pos)
            {
                this.pos = pos;
                anime = new ReversibleAnimation(Art.GlitterEffect, AnimeInterval);
                anime.Loops = false;
            }

            public bool Update()
            {
                anime.Update();
                // Returning the finished flag lets the owner's RemoveAll advance and prune the
                // particles in a single pass.
                return anime.HasFinished();
            }

            public void Draw(SpriteBatch spriteBatch)
            {
                anime.Draw(spriteBatch, pos);
            }
        }

        private readonly FallingItem item;
        private float timer;
        /// <summary>
        /// This field is static and every constructor sets it to 15, so all instances share a
        /// 15-unit interval.
        /// </summary>
        private static float ParticleAddInterval = 9F;

        private List<ItemGlitterEffectParticle> particles = new List<ItemGlitterEffectParticle>();

        public ItemGlitterEffect(FallingItem item) : base(Depth.Front, new Vector2(32F))
        {
            this.item = item;
            ParticleAddInterval = 15F;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            particles.ForEach(e => { e.Draw(spriteBatch); });
        }

        public override bool Update()
        {
            // Particles are updated before a new one spawns, so a fresh particle first advances on
            // the next update.
            particles.RemoveAll(e => e.Update());

            timer += Entity.PlaySpeed;
            if(timer >= ParticleAddInterval)
            {
                AddParticle();
                // Resetting to zero, rather than subtracting, drops any overshoot; for example,
                // timer 16 with interval 15 restarts at 0, not 1.
                timer = 0;
            }

            return item.isExpired;
        }

        private void AddParticle()
        {
            const int SpawnRadius = 12;
            Vector2 center = item.position;
            // Spawns at a random point within SpawnRadius of the item.
            Vector2 pos = MyRandom.InteriorCircle(SpawnRadius, center);
            particles.Add(new ItemGlitterEffectParticle(pos));
        }

        protected override Vector2 EffectPos
        {
            get { return item.position; }
        }
    }
}
