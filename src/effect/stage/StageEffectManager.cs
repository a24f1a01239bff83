/*
 * Holds a stage's effects in a front list and a back list, updates them once per frame, and draws
 * each layer separately so the caller can place the layers around other drawing. An effect is
 * removed on the update where it returns true, and it is drawn only while it lies within the
 * stage's screen region.
 */
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.graphics;
using SharedProject1.stage;
using System.Collections.Generic;
using System.Linq;

namespace SharedProject1.effect.stage
{
    class StageEffectManager
    {
        private readonly Stage stage;
        private readonly List<StageEffect> frontEffects = new List<StageEffect>();
        private readonly List<StageEffect> backEffects = new List<StageEffect>();

        public StageEffectManager(Stage stage)
        {
            this.stage = stage;
        }

        public void Update()
        {
            // expire the effects that meets the finish condition
            frontEffects.RemoveAll(e => { return e.Update(); });
            // All front effects are updated before any back effect.
            backEffects.RemoveAll(e => { return e.Update(); });
        }

        public void DrawFrontEffect(SpriteBatch spriteBatch)
        {
            foreach(var effect in frontEffects.Where(effect => effect.IsWithinScreen(stage.ScreenRegionWorldCoord())))
            {
                effect.Draw(spriteBatch);
            }
        }

        public void DrawBackEffect(SpriteBatch spriteBatch)
        {
            foreach (var effect in backEffects.Where(effect => effect.IsWithinScreen(stage.ScreenRegionWorldCoord())))
            {
                effect.Draw(spriteBatch);
            }
        }

        public void Add(StageEffect effect)
        {
            // The layer is read only once, when the effect is added; the manager never moves an
            // effect to the other list afterwards.
            switch(effect.LayerDepth)
            {
                case StageEffect.Depth.Front:
                    frontEffects.Add(effect);
                    break;
                case StageEffect.Depth.Back:
                    backEffects.Add(effect);
                    break;
            }
        }
    }
}
