/*
 * Melee hit box attached to a mover. Its centre is the mover's body centre plus an offset given
 * for facing right, with X mirrored when the mover looks left.
 */
using SharedProject1.entity.collision;
using SharedProject1.stage;
using Microsoft.Xna.Framework;

namespace SharedProject1.entity.mover
{
    class ShortDistWeapon
    {
        /// <summary>
        /// mover基準，右を向いている時のhit判定中心
        /// </summary>
        private readonly Vector2 centerLookingRight;

        private readonly Vector2 size;

        private readonly Mover mover;

        public ShortDistWeapon(Vector2 centerLookingRight, Vector2 size, Mover mover)
        {
            this.centerLookingRight = centerLookingRight;
            this.size = size;
            this.mover = mover;
        }

        /// <summary>
        /// targetにhitしていたらtrue
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        public bool Hits(Mover target)
        {
            return Collision.on(target.Body, CalcHitRegion());
        }

        private Box CalcHitRegion()
        {
            // Example: body centre (100,50), offset (10,−4), size (12,8), facing left gives centre
            // (90,46) and a box from (84,42) to (96,50).
            int lrFlip = mover.looksLeft ? -1 : 1;
            Vector2 center = mover.Body.Center;
            center.Y += centerLookingRight.Y;
            center.X += lrFlip * centerLookingRight.X;

            Vector2 p1 = center - size / 2;
            Vector2 p2 = center + size / 2;
            return new Box(p1, p2);
        }
    }
}
