/*
 * Emits blood particles from an entity's current position, spawning them gradually and updating
 * them all together. While the stage stops time nothing advances, including the clock that ends
 * the effect at 100.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.entity;
using SharedProject1.stage;
using SharedProject1.util;
using System.Collections.Generic;

namespace SharedProject1.effect.stage
{
    class DeathBloodEffect : StageEffect
    {
        private readonly Entity entity;

        private float frameCount;

        private readonly List<BloodParticle> bloodList = new List<BloodParticle>();

        /// <summary>
        /// Maps elapsed frames to a target particle count, from 0 at frame 0 up to 30 at frame 15;
        /// for example, frame 7.5 gives 15.
        /// </summary>
        private Easing easeNumBlood = EasingDesign.Linear().StartGoal(0F, 30F).InputRange(0F, 15F);

        public DeathBloodEffect(Entity entity) : base(Depth.Front, new Vector2(100F))
        {
            this.entity = entity;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            foreach(var blood in bloodList)
            {
                blood.Draw(spriteBatch);
            }
        }

        public override bool Update()
        {

            if(!entity.stage.StopsTime)
            {
                frameCount += Entity.PlaySpeed;
                int num = (int)easeNumBlood.Value(frameCount);
                // Only the shortfall is added. When the target does not exceed the current count,
                // the loop in AddBloodParticles runs zero times.
                int add = num - bloodList.Count;
                AddBloodParticles(add);

                foreach(var blood in bloodList)
                {
                    blood.Update();
                }
            }

            return frameCount >= 100;
        }

        protected override Vector2 EffectPos
        {
            get { return entity.position; }
        }

        private BloodParticle MakeBloodParticle()
        {
            // Targets lie 20 to 40 units to the right of the entity and 10 to 25 units above it.
            Vector2 target = entity.position + new Vector2(MyRandom.Unif(20F, 40F), MyRandom.Unif(-25F, -10F));
            return new BloodParticle(entity.position, target);
        }

        private void AddBloodParticles(int num)
        {
            for (int _ = 0; _ < num; _++)
            {
                bloodList.Add(MakeBloodParticle());
            }
        }
    }
}
