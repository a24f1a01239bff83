/*
 * Restores the player's magic points from nearby working fountains on each update. Each working
 * fountain whose position is within 15 units of the player adds RecoveryPerFrame scaled by
 * PlaySpeed, so overlapping fountains stack. Once MP is full, the stage is told to stop all
 * fountains. That check runs even when the player is dead.
 */
using SharedProject1.entity.mover.player;
using SharedProject1.game_parameter;
using System;

namespace SharedProject1.entity.mover.ai
{
    /**
     * ファウンテンからMP回復を行う。
     */
    internal class AIRecoveryMPByFountain : AI
    {

        private readonly float RecoveryPerFrame = GameParameter.Player.mpRecoveryPerFrame;

        /// <summary>
        /// Radius is compared squared against DistanceSq, which avoids a square root. For example,
        /// a distance of 12 gives 144, which is less than 225 and so in range.
        /// </summary>
        private const float Range = 15;

        private readonly Player player;

        public AIRecoveryMPByFountain(Player player) : base(player)
        {
            this.player = player;
        }

        public override void Update()
        {
            RecoveryMP();

            // Checked after recovery, so the frame that fills MP also stops the fountains.
            if(player.MagicPointIsMax()){
                stage.StopWorkFountains();
            }
        }

        private void RecoveryMP()
        {
            if (player.IsDead())
            {
                return;
            }
            foreach (Fountain fountain in stage.fountains)
            {
                if (fountain.Works && DistanceSq(player, fountain) < Range * Range)
                {
                    player.recoveryMagicPoint(RecoveryPerFrame * PlaySpeed);
                }
            }
        }

        private static float DistanceSq(Entity e1, Entity e2)
        {
            // Squared distance between the two entity positions, not between their body edges.
            return Microsoft.Xna.Framework.Vector2.DistanceSquared(e1.position, e2.position);
        }
    }
}
