/*
 * Applies touch damage from a needle-carrying mover through the player's needle damage path. No
 * hit is allowed while the player's canStandOnNeedle is set, on top of the base overlap and
 * cooldown checks.
 */
using SharedProject1.entity.mover.player;

namespace SharedProject1.entity.mover.ai
{
    /**
     * 触れたらダメージを与えるAI
     * 針を持つフットソルジャーに使用する。
     */
    class AITouchNeedleDamage : AITouchDamage
    {

        /// <summary>
        /// A separate copy of atk, because the base class's field is private.
        /// </summary>
        private readonly float atk;

        public AITouchNeedleDamage(Mover mover, float atk) : base(mover, atk)
        {
            this.atk = atk;
        }

        /**
         * 接触していて、プレイヤーが針の上に立てる状態でなければダメージ可能
         */
        public override bool CanDamageToPlayer()
        {
            Player player = this.stage.player;
            return base.CanDamageToPlayer() && !player.canStandOnNeedle;
        }

        // 針によるダメージを与える
        protected override bool HurtPlayer()
        {
            return stage.player.HurtByNeedle(atk);
        }
    }
}
