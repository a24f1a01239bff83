/*
 * Removes a mover as soon as it touches a wall on either side, lands or hits its head.
 */
namespace SharedProject1.entity.mover.ai
{
    /**
     * 跡形もなく消すAI。
     */
    class AIVanish : AI
    {
        public AIVanish(Mover mover) : base(mover)
        {

        }

        public override void Update()
        {
            if (mover.canRightWallkick || mover.canLeftWallkick || mover.landing || mover.hitHead)
            {
                mover.isExpired = true;
            }
        }
    }
}
