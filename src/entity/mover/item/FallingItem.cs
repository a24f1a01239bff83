/*
 * Gives stage items an optional falling behaviour. A FallingItem built with gravity collides with
 * walls and gets two AIs: one that pulls it down to a terminal speed measured against whatever it
 * stands on, and one from AIExpireByPress. Without gravity it stays where it is placed and ignores
 * walls. Each frame, base.Update runs the AIs before UpdatePosition moves the item.
 */
using Microsoft.Xna.Framework;
using SharedProject1.entity.collision;
using SharedProject1.entity.mover;
using SharedProject1.entity.mover.ai;
using SharedProject1.entity.mover.player;
using SharedProject1.game_parameter;
using SharedProject1.graphics;
using SharedProject1.stage;

namespace SharedProject1.entity.mover.item
{
    class AIFallingItem : AI
    {
        /// <summary>
        /// Gravity is added to the acceleration every frame, and the terminal speed caps downward
        /// velocity.
        /// </summary>
        private const float Gravity = 0.08f, Terminal_Speed = 3.0f;

        public AIFallingItem(Mover mover) : base(mover)
        {
            
        }

        public override void Update()
        {
            mover.acceleration.Y += Gravity;
            // The cap is relative to landVelocity, so an item standing on something moving down at
            // 1 may fall at up to 4.
            mover.maximumVelocity.Y = Terminal_Speed + mover.landVelocity.Y;

            // When landed, the item rides along by taking the ground's velocity.
            if (mover.landing)
                mover.velocity = mover.landVelocity;

            // Touching a wall on either side stops horizontal drift.
            if (mover.canLeftWallkick || mover.canRightWallkick)
                mover.velocity.X = 0;
        }
    }
    abstract class FallingItem : Mover
    {
        public FallingItem(SharedProject1.stage.Stage stage, bool hasGravity) : base(stage)
        {
            canHitWall = false;

            if(hasGravity)
            {
                canHitWall = true;
                AddAI(new AIFallingItem(this));
                AddAI(new AIExpireByPress(this));
            }
        }

        public override void Update()
        {
            base.Update();
            UpdatePosition();
        }
    }
}
