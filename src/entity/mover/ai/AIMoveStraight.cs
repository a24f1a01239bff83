/*
 * Drives a mover in a fixed line by writing the same velocity vector on every update.
 */
using Microsoft.Xna.Framework;

namespace SharedProject1.entity.mover.ai
{
    /**
     * まっすぐに進むだけの移動AI。
     */
    class AIMoveStraight : AI
    {

        private readonly Vector2 direction;

        /**
         * 移動方向を指定する。
         * 
         * @param mover 移動方向を定めるMover
         * @param direction まっすぐ進む方向に相当するベクトル。
         */
        public AIMoveStraight(Mover mover, Vector2 direction) : base(mover)
        {
            this.direction = direction;
        }

        /**
         * まっすぐ進む動作を行う。
         */
        public override void Update()
        {
            // Overwrites velocity rather than adding to it, so any other change made to velocity
            // is replaced on each update.
            mover.velocity = direction;
        }
    }
}
