/*
 * Keeps one MP recovery effect for the stage's player. A call makes and adds a new effect only
 * when none exists or the last one has finished, so calls during a running effect do nothing.
 */
using SharedProject1.effect.stage;
using SharedProject1.stage;

namespace SharedProject1.entity.mover.player
{
    class MPRecoveryEffectManager
    {
        private MPRecoveryEffect effect;
        private readonly Stage stage;

        public MPRecoveryEffectManager(Stage stage)
        {
            this.stage = stage;
        }

        public void StartEffectIfNotWorks()
        {
            if (effect == null || effect.HasFinished())
            {
                this.effect = new MPRecoveryEffect(stage.player);
                stage.AddEffect(effect);
            }
        }
    }
}
