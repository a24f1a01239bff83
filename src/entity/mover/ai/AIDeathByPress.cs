/*
 * Kills a mover by crushing, dealing its full max HP once it has been squeezed three times.
 * pressTimer counts updates where IsPressed is true, and those updates need not be consecutive.
 * When the count reaches three it resets, invincibility is cleared so the hit cannot be ignored,
 * and a damage effect is shown only if Hurt reports that damage landed.
 */
namespace SharedProject1.entity.mover.ai {

    /**
     * 圧迫死させるAI。
     * プレイヤーに利用する。圧迫死させるには常に3回おされる必要がある。
     */
    class AIDeathByPress : AI
    {

        /// <summary>
        /// Counts pressed updates. It is cleared only when it reaches three, so presses spread over
        /// time still add up.
        /// </summary>
        private int pressTimer;

        public AIDeathByPress(Mover mover) : base(mover)
        {

        }

        /**
         * プレイヤーが潰れてるかチェックして即死判定
         */
        public override void Update()
        {
            if (mover.IsPressed())
            {
                pressTimer++;
            }

            // プレイヤーは三回押されると即死
            if (pressTimer >= 3)
            {
                pressTimer = 0;
                // Cleared before Hurt so an invincible mover still takes the crushing damage.
                mover.IsInvinsible = false;

                // ダメージを与える
                if (mover.Hurt(mover.maxHp))
                {
                    stage.AddEffect(new effect.stage.DamageEffect(mover.position));
                }
            }
        }
    }
}
