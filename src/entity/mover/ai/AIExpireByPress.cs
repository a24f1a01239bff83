/*
 * Expires the mover once it has been pressed on three updates; these need not be consecutive,
 * because the counter is never cleared while the mover is free.
 */
using Microsoft.Xna.Framework;
using SharedProject1.entity.mover.enemy;
using SharedProject1.entity.mover.player;

namespace SharedProject1.entity.mover.ai
{
    class AIExpireByPress : AI
    {
        private int pressTimer;

        public AIExpireByPress(Mover mover) : base(mover)
        {}

        public override void Update()
        {
            if(mover.IsPressed()) {
                pressTimer++;
            }
            if(pressTimer >= 3) {
                pressTimer = 0;
                mover.isExpired = true;
            }
        }
    }
}
