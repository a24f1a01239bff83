/*
 * Boss head behaviours written as per-frame coroutines. Each state's Update is an iterator that
 * sets the head's velocity and orientation, yields the head once per frame, and on finishing
 * stores a number in head.nextState for whatever picks the next state. Phase lengths are counted
 * in PlaySpeed units, so slow motion stretches a phase over more yields and a PlaySpeed of 0 holds
 * it in place. Most movement goes through GetHeadVelocity, which steers the head toward a point
 * along one of head.rails. Rails come in pairs, and placedLeft selects the second rail of each
 * pair.
 */
using Microsoft.Xna.Framework;
using SharedProject1.entity.mover.player;
using SharedProject1.util;
using System;
using System.Collections.Generic;

namespace SharedProject1.entity.mover.enemy.boss.state
{
    abstract class BossState
    {
        /// <summary>
        /// This field is static, so one value is shared by every state and head. GetHeadVelocity
        /// overwrites it before reading it, so nothing carries between calls.
        /// </summary>
        private static Vector2 targetPosition;

        public abstract IEnumerable<BossHead> Update(BossHead head);

        /// <summary>
        /// position is a 0–1 fraction of rail.length. The loop walks the segments, subtracting each
        /// length until the remainder goes negative; that segment and the fraction within it locate
        /// the point, and a remainder that never goes negative falls back to the end of the last
        /// segment. Example: vertices (0,0), (100,0), (100,50) with a rail.length of 150 and
        /// position 0.5 give remaining 75, segment 0 and fraction 0.75.
        /// </summary>
        protected Vector2 GetHeadVelocity(int num, float position, BossHead head)
        {
            Rail rail = head.rails[num + (head.placedLeft ? 1 : 0)];
            int railArea = 0;
            float areaPosition = 0;
            float remaining = position * rail.length;
            for (int j = 0; j < rail.vertex.Count - 1; j++)
            {
                float length = (rail.vertex[j] - rail.vertex[j + 1]).Length();
                remaining -= length;
                if (remaining < 0)
                {
                    railArea = j;
                    remaining += length;
                    areaPosition = remaining / length;
                    break;
                }
                if (j == rail.vertex.Count - 2)
                {
                    railArea = j;
                    areaPosition = 1;
                }
            }
            // The target is moved 10 units further along the segment so the head leads its rail
            // point, and past the segment end Lerp extrapolates. In the example, 0.75 becomes
            // 0.85, giving a target of (85, 0).
            areaPosition += 10 / (rail.vertex[railArea + 1] - rail.vertex[railArea]).Length();
            Vector2 a = rail.vertex[railArea];
            Vector2 b = rail.vertex[railArea + 1];
            targetPosition = Vector2.Lerp(a, b, areaPosition);
            // The velocity is a fifth of the gap, so the head eases in. From (60, 0), the example
            // gives a velocity of (5, 0).
            return (targetPosition - head.position) / 5;
        }

        protected float GetHeadOrientation(BossHead head)
        {
            // At speeds under about 0.32 the current orientation is kept, so a head easing to a
            // stop does not turn toward the angle of a tiny leftover velocity.
            if (head.velocity.LengthSquared() > 0.1)
            {
                return (float)System.Math.Atan2(head.velocity.Y, head.velocity.X);
            }
            else
            {
                return head.orientation;
            }
        }
    }

    #region

    class ShootOutFire1 : BossState
    {

        /// <summary>
        /// Angles are in radians. Facing left, the angle is moved into the left half from π/2
        /// upward. Facing right, it is moved the same way and then anything above π/2 is cut to
        /// π/2.
        /// </summary>
        private float LimitAngleToPlayer(float angleToPlayer, bool looksLeft)
        {
            if (looksLeft)
            {
                if (angleToPlayer < -MathHelper.PiOver2)
                {
                    angleToPlayer += MathHelper.TwoPi;
                }
                if (angleToPlayer < MathHelper.PiOver2)
                {
                    angleToPlayer = MathHelper.PiOver2;
                }
            }
            else
            {
                if (angleToPlayer < -MathHelper.PiOver2)
                {
                    angleToPlayer += MathHelper.TwoPi;
                }
                if (angleToPlayer > MathHelper.PiOver2)
                {
                    angleToPlayer = MathHelper.PiOver2;
                }
            }
            return angleToPlayer;
        }

        public override IEnumerable<BossHead> Update(BossHead head)
        {
            // Each loop counts up to its length by PlaySpeed. At 0.5, this 80-unit walk along rail
            // 2 (or 3) takes 160 yields, and i/80 moves the target from the rail's start to its
            // end.
            for (float i = 0f; i < 80f; i += Mover.PlaySpeed)
            {
                head.velocity = GetHeadVelocity(2, i / 80f, head);
                head.orientation = GetHeadOrientation(head);
                yield return head;
            }

            for (float i = 0f; i < 20f; i += Mover.PlaySpeed)
            {
                head.velocity = GetHeadVelocity(2, 1f, head);
                head.orientation = GetHeadOrientation(head);
                yield return head;
            }

            head.UseItem(BossHead.ITEM.FIRE_BALL);
            sound.Sound.DragonCharge.Play();

            // 0.10471976 is π/30 rad, so at full speed these 10 units turn the head by π/3, in a
            // direction set by side. The orientation is not recomputed from velocity here or in
            // the following 80-unit hold, so the turned pose stays.
            for (float i = 0f; i < 10f; i += Mover.PlaySpeed)
            {
                if (head.placedLeft)
                {
                    head.orientation -= 0.10471976f * Mover.PlaySpeed;
                }
                else
                {
                    head.orientation += 0.10471976f * Mover.PlaySpeed;
                }
                head.velocity = GetHeadVelocity(2, 1f, head);
                yield return head;
            }

            for (float i = 0f; i < 80f; i += Mover.PlaySpeed)
            {
                head.velocity = GetHeadVelocity(2, 1f, head);
                yield return head;
            }
            Player player = head.stage.player;
            // The angle is measured from the mouth position rather than from the head position.
            float angleToPlayer = (float)System.Math.Atan2(player.position.Y - head.GetMouthPosition().Y, player.position.X - head.GetMouthPosition().X);
            // A head placed on the right is passed as looking left. With looksLeft, −π/4 becomes
            // π/2 and −3π/4 becomes 5π/4, which keeps the aim in the left half.
            angleToPlayer = LimitAngleToPlayer(angleToPlayer, !head.placedLeft);
            for (float i = 0f; i < 20f; i += Mover.PlaySpeed)
            {
                // Turning is skipped while the game is paused.
                if (Mover.PlaySpeed > 0.001f)
                {
                    // Closes a tenth of the angle gap per step at full speed, less in slow motion.
                    // The first loop aims once; the next loop keeps tracking the player while the
                    // head holds still.
                    head.orientation += (angleToPlayer - head.orientation) / 10f * Mover.PlaySpeed;
                }
                head.velocity = GetHeadVelocity(2, 1f, head);
                yield return head;
            }

            for (float i = 0f; i < 40f; i += Mover.PlaySpeed)
            {
                angleToPlayer = (float)System.Math.Atan2(player.position.Y - head.GetMouthPosition().Y, player.position.X - head.GetMouthPosition().X);
                angleToPlayer = LimitAngleToPlayer(angleToPlayer, !head.placedLeft);
                if (Mover.PlaySpeed > 0.001f)
                {
                    head.orientation += (angleToPlayer - head.orientation) / 10f * Mover.PlaySpeed;
                }
                head.velocity = GetHeadVelocity(2, 1f, head);
                yield return head;
            }

            head.UseItem(BossHead.ITEM.FIRE);
            sound.Sound.DragonShotFire.Play();
            // This extra yield gives the fire shot a frame of its own before the 20-unit hold.
            yield return head;

            for (float i = 0f; i < 20f; i += Mover.PlaySpeed)
            {
                head.velocity = GetHeadVelocity(2, 1f, head);
                yield return head;
            }

            for (float i = 0f; i < 40f; i += Mover.PlaySpeed)
            {
                head.velocity = GetHeadVelocity(4, i / 40f, head);
                head.orientation = GetHeadOrientation(head);
                yield return head;
            }

            // It is set after the last yield, so it takes effect only once the caller advances the
            // iterator past its final frame.
            head.nextState = 0;
        }
    }

    class FirstFormStandBy : BossState
    {
        public override IEnumerable<BossHead> Update(BossHead head)
        {
            // The first frame steers toward the start of rail 0 (or 1). The 100-unit walk along it
            // follows, and then the head holds at the end for 200 units.
            head.velocity = GetHeadVelocity(0, 0f, head);
            head.orientation = GetHeadOrientation(head);
            yield return head;

            for (float i = 0f; i < 100f; i += Mover.PlaySpeed)
            {
                head.velocity = GetHeadVelocity(0, i / 100f, head);
                head.orientation = GetHeadOrientation(head);
                yield return head;
            }

            for (float i = 0f; i < 200f; i += Mover.PlaySpeed)
            {
                head.velocity = GetHeadVelocity(0, 1f, head);
                head.orientation = GetHeadOrientation(head);
                yield return head;
            }

            head.nextState = MyRandom.UnifInt(1, 4);
        }
    }

    class GustOfWind : BossState
    {
        public override IEnumerable<BossHead> Update(BossHead head)
        {
            // The velocity is computed once for the end of rail 0, and neither it nor the
            // orientation is touched during the 300-unit wait after the wind starts.
            head.velocity = GetHeadVelocity(0, 1f, head);
            sound.Sound.DragonRoar.Play();
            head.UseItem(BossHead.ITEM.WIND);
            sound.Sound.DragonWind.Play();

            for (float i = 0f; i < 300f; i += Mover.PlaySpeed)
            {
                yield return head;
            }
            for (float i = 0f; i < 80f; i += Mover.PlaySpeed)
            {
                head.velocity = GetHeadVelocity(6, i / 80f, head);
                head.orientation = GetHeadOrientation(head);
                yield return head;
            }

            head.nextState = 0;
        }
    }

    class RushOnRoof : BossState
    {
        public override IEnumerable<BossHead> Update(BossHead head)
        {
            sound.Sound.DragonRoar.Play();

            for (float i = 0f; i < 120f; i += Mover.PlaySpeed)
            {
                head.velocity = GetHeadVelocity(8, i / 120f, head);
                head.orientation = GetHeadOrientation(head);
                yield return head;
            }

            for (float i = 0f; i < 400f; i += Mover.PlaySpeed)
            {
                // i/800 over 400 units covers only the first half of rail 10. The next loop runs
                // 0.5 + i/60 over 30 units for the second half, about 13 times faster.
                head.velocity = GetHeadVelocity(10, i / 800f, head);
                head.orientation = GetHeadOrientation(head);
                yield return head;
            }

            sound.Sound.DragonRoar.Play();
            for (float i = 0f; i < 30f; i += Mover.PlaySpeed)
            {
                head.velocity = GetHeadVelocity(10, 0.5f + i / 60f, head);
                head.orientation = GetHeadOrientation(head);
                yield return head;
            }

            head.nextState = 0;
            // Flipping the side makes later GetHeadVelocity calls use the other rail of each pair,
            // so the next run starts from the opposite side.
            head.placedLeft = !head.placedLeft;
        }
    }

    class RandomWalk : BossState
    {
        public override IEnumerable<BossHead> Update(BossHead head)
        {
            sound.Sound.DragonRoar.Play();
            for (float i = 0f; i < 75f; i += Mover.PlaySpeed)
            {
                // The four quarters carry i straight through 0–300, so i/300 walks rail 12 (or 13)
                // from start to end without a jump, with a roar at the start of each quarter.
                head.velocity = GetHeadVelocity(12, i / 300f, head);
                head.orientation = GetHeadOrientation(head);
                yield return head;
            }

            sound.Sound.DragonRoar.Play();
            for (float i = 75f; i < 150f; i += Mover.PlaySpeed)
            {
                head.velocity = GetHeadVelocity(12, i / 300f, head);
                head.orientation = GetHeadOrientation(head);
                yield return head;
            }

            sound.Sound.DragonRoar.Play();
            for (float i = 150f; i < 225f; i += Mover.PlaySpeed)
            {
                head.velocity = GetHeadVelocity(12, i / 300f, head);
                head.orientation = GetHeadOrientation(head);
                yield return head;
            }

            sound.Sound.DragonRoar.Play();
            for (float i = 225f; i < 300f; i += Mover.PlaySpeed)
            {
                head.velocity = GetHeadVelocity(12, i / 300f, head);
                head.orientation = GetHeadOrientation(head);
                yield return head;
            }

            head.placedLeft = !head.placedLeft;
            head.nextState = 0;
        }
    }

    class SecondFormStandBy : BossState
    {
        public override IEnumerable<BossHead> Update(BossHead head)
        {
            bool reachPosition = false;
            while (!reachPosition)
            {
                // This is the stage centre in world units: the size in chips times chipSize,
                // halved.
                Vector2 toTarget = new Vector2(head.stage.Width * head.stage.chipSize / 2, head.stage.Height * head.stage.chipSize / 2) - head.position;
                head.velocity = Vector2.Normalize(toTarget) * 10f;
                head.orientation = GetHeadOrientation(head);
                // 101 is just over 10², matching the speed of 10, so the head is counted as
                // arrived within one step of the target.
                if (toTarget.LengthSquared() < 101f)
                {
                    reachPosition = true;
                }
                yield return head;
            }

            double rad = head.placedLeft ? 0 : Math.PI;
            bool canRoar = true;
            for (float i = 0f; i < 500f; i += Mover.PlaySpeed)
            {
                // Vx = 20·cos(rad) and Vy = 5·cos(2·rad), so Y completes two cycles per X cycle.
                // rad rises by π/100 per unit, which makes one full cycle per 200 units and two
                // and a half cycles in 500. A start of 0 or π sets the first direction by side.
                head.velocity.X = (float)Math.Cos(rad) * 20f;
                head.velocity.Y = (float)Math.Sin(rad * 2 + Math.PI / 2) * 5f;
                // Vx is near zero at each turnaround, and canRoar latches so that each turnaround
                // roars once rather than on every frame inside the window.
                if (head.velocity.X > -0.1 && head.velocity.X < 0.1)
                {
                    if (canRoar)
                    {
                        sound.Sound.DragonRoar.Play();
                    }
                    canRoar = false;
                }
                else
                {
                    canRoar = true;
                }
                head.orientation = GetHeadOrientation(head);
                rad += Math.PI * Mover.PlaySpeed / 100;
                // This keeps rad in (−π, π] so it does not grow without bound.
                if (rad > Math.PI)
                {
                    rad = rad - 2 * Math.PI;
                }
                yield return head;
            }

            int nextState;
            // wantsInvert is set by ShootOutFirePiller. It forces 9 once and is then cleared, so
            // later rounds are drawn at random again.
            if (head.wantsInvert)
            {
                nextState = 9;
                head.wantsInvert = false;
            }
            else
            {
                nextState = MyRandom.UnifInt(6, 8);
            }
            Vector2 targetPosition;
            // The targets are vertex 0 of rails 14/15, 16/17 and 20/21, which are the rails
            // ShootOutFirePiller, RushOnRoof2 and SeaOfFire begin on, so the head arrives at the
            // start of its next run. Case 9 targets the horizontal centre, a third of the way
            // down.
            switch (nextState)
            {
                case 6:
                    targetPosition = head.rails[head.placedLeft ? 15 : 14].vertex[0];
                    break;
                case 7:
                    targetPosition = head.rails[head.placedLeft ? 17 : 16].vertex[0];
                    break;
                case 8:
                    targetPosition = head.rails[head.placedLeft ? 21 : 20].vertex[0];
                    break;
                case 9:
                    targetPosition = new Vector2(head.stage.Width * head.stage.chipSize / 2, head.stage.Height * head.stage.chipSize / 3);
                    break;
                default:
                    targetPosition = Vector2.Zero;
                    break;
            }
            reachPosition = false;
            while (!reachPosition)
            {
                Vector2 toTarget = targetPosition - head.position;
                head.velocity = Vector2.Normalize(toTarget) * 10f;
                head.orientation = GetHeadOrientation(head);
                if (toTarget.LengthSquared() < 101f)
                {
                    reachPosition = true;
                }
                yield return head;
            }

            head.nextState = nextState;
        }
    }

    class ShootOutFirePiller : BossState
    {
        readonly float YVelocity = -5f;

        public override IEnumerable<BossHead> Update(BossHead head)
        {
            for (float i = 0f; i < 80f; i += Mover.PlaySpeed)
            {
                head.velocity = GetHeadVelocity(14, i / 80f, head);
                head.orientation = GetHeadOrientation(head);
                yield return head;
            }

            for (float i = 0f; i < 20f; i += Mover.PlaySpeed)
            {
                head.velocity = GetHeadVelocity(14, 1f, head);
                head.orientation = GetHeadOrientation(head);
                yield return head;
            }

            head.UseItem(BossHead.ITEM.FIRE_BALL2);
            sound.Sound.DragonCharge.Play();

            for (float i = 0f; i < 10f; i += Mover.PlaySpeed)
            {
                if (head.placedLeft)
                {
                    head.orientation -= 0.10471976f * Mover.PlaySpeed;
                }
                else
                {
                    head.orientation += 0.10471976f * Mover.PlaySpeed;
                }
                head.velocity = GetHeadVelocity(14, 1f, head);
                yield return head;
            }

            for (float i = 0f; i < 80f; i += Mover.PlaySpeed)
            {
                head.velocity = GetHeadVelocity(14, 1f, head);
                yield return head;
            }

            // The 50 units form ten slots of 5 each. Each flag makes a slot fire once even when a
            // PlaySpeed below 1 puts several yields in one slot, while a PlaySpeed large enough to
            // jump over a slot fires nothing for it.
            bool[] shooted = new bool[10];
            for (float i = 0f; i < 50f; i += Mover.PlaySpeed)
            {
                if (!shooted[(int)(i / 5f)])
                {
                    sound.Sound.DragonShotFire.Play();
                    shooted[(int)(i / 5f)] = true;
                    // t solves 86 = YVelocity·t + GRAVITY·t²/2, the time for a shot launched at
                    // YVelocity to end 86 units below its start. Dividing a horizontal distance by
                    // t gives the speed needed to cover it in that time.
                    float t = (-YVelocity + (float)System.Math.Sqrt(YVelocity * YVelocity + 2 * head.GRAVITY * 86)) / head.GRAVITY;
                    // At full speed, slot k fires at i = 5k with distance 45k − 16, positive in X
                    // when placedLeft. Slot 0 gives −16 and slot 2 gives 74. The bool argument
                    // alternates between even and odd slots.
                    if ((int)(i / 5f) % 2 == 0)
                    {
                        head.ShootFirePiller(new Vector2(((i / 5f * 45 - 16) / t) * (head.placedLeft ? 1 : -1), YVelocity), false);
                    }
                    else
                    {
                        head.ShootFirePiller(new Vector2(((i / 5f * 45 - 16) / t) * (head.placedLeft ? 1 : -1), YVelocity), true);
                    }
                }
                yield return head;
            }

            yield return head;

            for (float i = 0f; i < 20f; i += Mover.PlaySpeed)
            {
                head.velocity = GetHeadVelocity(14, 1f, head);
                yield return head;
            }

            head.nextState = 5;
            head.wantsInvert = true;
        }
    }

    class RushOnRoof2 : BossState
    {
        public override IEnumerable<BossHead> Update(BossHead head)
        {
            sound.Sound.DragonRoar.Play();
            for (float i = 0f; i < 600f; i += Mover.PlaySpeed)
            {
                head.velocity = GetHeadVelocity(16, i / 600f, head);
                head.orientation = GetHeadOrientation(head);
                yield return head;
            }
            sound.Sound.DragonRoar.Play();
            for (float i = 0f; i < 200f; i += Mover.PlaySpeed)
            {
                head.velocity = GetHeadVelocity(18, i / 200f, head);
                head.orientation = GetHeadOrientation(head);
                yield return head;
            }

            head.nextState = 5;
            head.placedLeft = !head.placedLeft;
        }
    }

    class SeaOfFire : BossState
    {
        public override IEnumerable<BossHead> Update(BossHead head)
        {
            for (float i = 0f; i < 30f; i += Mover.PlaySpeed)
            {
                head.velocity = GetHeadVelocity(20, i / 30f, head);
                head.orientation = GetHeadOrientation(head);
                yield return head;
            }

            for (float i = 0f; i < 40f; i += Mover.PlaySpeed)
            {
                head.velocity = GetHeadVelocity(20, 1f, head);
                head.orientation = GetHeadOrientation(head);
                yield return head;
            }

            for (float i = 0f; i < 20f; i += Mover.PlaySpeed)
            {
                head.velocity = GetHeadVelocity(22, i / 20f, head);
                head.orientation = GetHeadOrientation(head);
                yield return head;
            }

            // Fires spread outward in 18-unit steps every 10 units of time, starting 8 units to
            // either side of the head, until the left edge passes −32 and the right edge reaches
            // the stage width. With the head at X 100, the left side places 92, 74, …, 2, −16 and
            // then stops at −34.
            float x1 = head.position.X - 8f;
            float x2 = head.position.X + 8f;
            head.velocity = Vector2.Zero;
            while (x1 > -32f || x2 < head.stage.Width * head.stage.chipSize)
            {
                for (float i = 0f; i < 10f; i += Mover.PlaySpeed)
                {
                    yield return head;
                }
                if (x1 > -32f)
                {
                    head.MakeSeaOfFire(new Vector2(x1, head.position.Y));
                    x1 -= 18f;
                }
                if (x2 < head.stage.Width * head.stage.chipSize)
                {
                    head.MakeSeaOfFire(new Vector2(x2, head.position.Y));
                    x2 += 18f;
                }
                yield return head;
            }

            for (float i = 0f; i < 40f; i += Mover.PlaySpeed)
            {
                head.velocity = GetHeadVelocity(22, 1f, head);
                head.orientation = GetHeadOrientation(head);
                yield return head;
            }

            head.nextState = 5;
        }
    }

    class InvertGravity : BossState
    {
        public override IEnumerable<BossHead> Update(BossHead head)
        {
            Player player = head.stage.player;

            for (float i = 0f; i < 50f; i += Mover.PlaySpeed)
            {
                head.velocity = Vector2.Zero;
                head.orientation = GetHeadOrientation(head);
                yield return head;
            }

            head.UseItem(BossHead.ITEM.GRAVITY);
            yield return head;

            // The head follows the player at a thirtieth of the gap per frame until the player
            // lands or hooks a BossHornHook.
            while (!player.landing && !(player.hook?.HookedEntity is BossHornHook))
            {
                head.velocity = (player.position - head.position) / 30f;
                head.orientation = GetHeadOrientation(head);
                yield return head;
            }
            if (player.hook?.HookedEntity is BossHornHook)
            {
                // The head carries the hooked player right at 6 per frame for up to 400 units, and
                // this is cut short if the hook goes null.
                for (float i = 0f; i < 400f; i += Mover.PlaySpeed)
                {
                    if (player.hook == null)
                    {
                        break;
                    }
                    head.velocity.X = 6f;
                    head.velocity.Y = 0;
                    head.orientation = GetHeadOrientation(head);
                    yield return head;
                }
                // This runs whether or not the hook is still held. The head moves left at 6, and
                // down at 6 until Y reaches two thirds of the stage height, ending once X is 0 or
                // less.
                while (head.position.X > 0)
                {
                    head.velocity = new Vector2(-6, 0);
                    if (head.position.Y < head.stage.Height * head.stage.chipSize * 2 / 3)
                    {
                        head.velocity.Y = 6;
                    }
                    else
                    {
                        head.velocity.Y = 0;
                    }
                    head.orientation = GetHeadOrientation(head);
                    yield return head;
                }
                // Any hook still attached is expired and dropped, so the player is released at the
                // left edge.
                if (player.hook != null)
                {
                    player.hook.isExpired = true;
                }
                player.hook = null;
            }

            // After a ride the head ends at X ≤ 0 and so becomes placed left; otherwise the half
            // of the stage it is in decides.
            if (head.position.X < head.stage.Width * head.stage.chipSize / 2)
            {
                head.placedLeft = true;
            }
            else
            {
                head.placedLeft = false;
            }
            head.nextState = 5;
        }
    }

    #endregion
}
