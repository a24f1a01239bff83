/*
 * Runs a cannon's firing loop. A frame counter grows by the play speed on each update. Whenever it
 * reaches the repeat interval, the cannon fires one bullet, but only if the player is within
 * range, and the counter then restarts from zero. Firing creates a bullet in the cannon's current
 * direction, pushes it forward from the cannon's center, registers it with the cannon, plays a
 * sound and adds a muzzle effect at the bullet's position.
 */
using System;
using Microsoft.Xna.Framework;
using SharedProject1.entity.mover.enemy;
using SharedProject1.stage;
using SharedProject1.effect.stage;
using SharedProject1.sound;

namespace SharedProject1.entity.mover.ai
{
    class AICannon : AI
    {
        private readonly Cannon cannon;
        private readonly float repeatFrame;
        private readonly float range;
        private readonly float bulletSpeed;
        private float frame;
        /// <summary>
        /// Eight direction vectors, stepping clockwise from straight up (0,-1), where negative Y is
        /// up.
        /// </summary>
        public readonly Vector2[] DIRECTION = new Vector2[] { new Vector2( 0f,-1f ), new Vector2( .707f, -.707f ), new Vector2( 1f, 0f ), new Vector2( .707f, .707f ),
                                                              new Vector2( 0f, .707f ), new Vector2( -.707f, .707f ), new Vector2( -1f, 0f ), new Vector2( -.707f, -.707f ) };

        public AICannon(Cannon cannon, float repeatFrame, float range, float bulletSpeed) : base(cannon)
        {
            this.cannon = cannon;
            this.repeatFrame = repeatFrame;
            this.range = range;
            this.bulletSpeed = bulletSpeed;
            this.frame = 0;
        }

        public override void Update()
        {
            frame += PlaySpeed;
            // The counter resets whether or not the cannon fires, so an out-of-range player waits
            // a full interval for the next check; e.g. repeatFrame 60 at play speed 1 means one
            // check every 60 updates.
            if (frame >= repeatFrame) {
                if (IsNearToPlayer()) {
                    Fire();
                }
                frame = 0;
            }
        }

        private void Fire()
        {
            var cannonBullet = new Cannon_bullet(stage, cannon.position, bulletSpeed, cannon.cannonDirId);
            // Spawns the bullet 14 units along its firing direction instead of at the cannon's
            // center, and the fire effect is placed at that shifted point.
            cannonBullet.position = cannonBullet.position + 14.0f * cannonBullet.DIRECTION[cannon.cannonDirId];
            cannon.AddEntity(cannonBullet);
            Sound.CannonFire.Play();
            stage.AddEffect(new CannonEffect(stage, cannonBullet.position, CannonEffect.Type.Fire));
        }

        private bool IsNearToPlayer()
        {
            Vector2 p1 = stage.player.position;
            Vector2 p2 = cannon.position;
            // Squared distances avoid a square root; a player exactly at the range distance counts
            // as out of range.
            return Vector2.DistanceSquared(p1, p2) < range * range;
        }
    }
}
