/*
 * Moves a mover along a polyline rail, tracking its progress as posRatio, a fraction of the rail's
 * length matched against each vertex's vertexRatio. The constructor finds the starting segment.
 * Each Update advances posRatio, bounces at the ends of an open rail or wraps on a closed one, and
 * interpolates the position between the current segment's two vertices. Velocity is then derived
 * from the displacement.
 */
using System;
using Microsoft.Xna.Framework;
using SharedProject1.util;

namespace SharedProject1.entity.mover.ai
{
    class AIMoveOnRail : AI
    {
        private readonly Rail rail;
        private float posRatio;
        private int pathIdx;
        private int dir;

        /// <summary>
        /// pathIdx is the vertex being left: the segment's start when dir is 1 and its end when dir
        /// is -1, so pathIdx + dir is the vertex ahead. The loop does not stop early, so a ratio
        /// lying on a shared vertex takes the later segment; if no segment matches, pathIdx stays
        /// 0.
        /// </summary>
        public AIMoveOnRail(Mover mover, Rail rail)
            : base(mover)
        {
            this.rail = rail;
            this.posRatio = rail.initPosRatio;
            this.dir = rail.initDir;

            for (int i = 0; i < rail.vertexRatio.Length - 1; i++)
            {
                if (IsWithin(rail.vertexRatio[i], rail.vertexRatio[i + 1], posRatio))
                {
                    if (dir == 1)
                    {
                        pathIdx = i;
                    }
                    else
                    {
                        pathIdx = i + 1;
                    }
                }
            }
        }

        override public void Update()
        {
            if (stage.StopsTime) return;

            Vector2 before = mover.position;
            if (rail.isClosed)
            {
                UpdatePositionForClosed();
            }
            else
            {
                UpdatePosition();
            }
            // Velocity is recovered from this frame's displacement, so it matches the position set
            // directly above.
            mover.velocity = (mover.position - before) / Entity.PlaySpeed;


        }

        /// <summary>
        /// オープンレールの位置を変化させて、移動映像を変化させる
        /// </summary>
        private void UpdatePosition()
        {
            int length = rail.vertexRatio.Length;
            // Progress advances as a fraction of the rail: speed times PlaySpeed, divided by
            // rail.length.
            posRatio += dir * rail.speed * Entity.PlaySpeed / rail.length;
            while (!IsWithin(rail.vertexRatio[pathIdx], rail.vertexRatio[pathIdx + dir], posRatio))
            {
                // Passing an end reflects the overshoot and reverses direction, e.g. 1.05 becomes
                // 0.95 with dir -1 from the last vertex. Otherwise the mover steps segment by
                // segment until posRatio lies within one.
                if (posRatio > 1)
                {
                    posRatio = 1 - (posRatio - 1);
                    dir = -1;
                    pathIdx = length - 1;
                }
                else if (posRatio < 0)
                {
                    posRatio = -posRatio;
                    dir = 1;
                    pathIdx = 0;
                }
                else
                {
                    pathIdx += dir;
                }
            }
            float from = rail.vertexRatio[pathIdx];
            float to = rail.vertexRatio[pathIdx + dir];
            // Linear interpolation by ratio: from 0.2, to 0.5 and posRatio 0.3 give 2/3 of the
            // first vertex plus 1/3 of the second. This holds for either dir, because the signs of
            // both weights and the divisor flip together.
            mover.position = ((to - posRatio) * rail.vertex[pathIdx] + (posRatio - from) * rail.vertex[pathIdx + dir]) / (to - from);
        }

        /// <summary>
        /// クローズレールの位置を変化させて、移動映像を変化させる
        /// </summary>
        private void UpdatePositionForClosed()
        {
            int length = rail.vertexRatio.Length;
            posRatio += dir * rail.speed * Entity.PlaySpeed / rail.length;
            // Closed rails wrap indices modulo the vertex count, and the segment between the last
            // vertex and vertex 0 uses 1 as its far ratio. For example, with 4 vertices, pathIdx 3
            // and dir 1 give nextPathIdx 0 and the range [vertexRatio[3], 1].
            int nextPathIdx = (pathIdx + dir + length) % length;
            while (true)
            {
                // posRatio wraps back into [0, 1] before each segment test.
                if (posRatio > 1) posRatio -= 1;
                if (posRatio < 0) posRatio += 1;
                if (dir == 1)
                {
                    if (nextPathIdx == 0)
                    {
                        if (IsWithin(rail.vertexRatio[pathIdx], 1, posRatio)) break;
                    }
                    else
                    {
                        if (IsWithin(rail.vertexRatio[pathIdx], rail.vertexRatio[nextPathIdx], posRatio)) break;
                    }
                }
                else
                {
                    if (pathIdx == 0)
                    {
                        if (IsWithin(rail.vertexRatio[nextPathIdx], 1, posRatio)) break;
                    }
                    else
                    {
                        if (IsWithin(rail.vertexRatio[nextPathIdx], rail.vertexRatio[pathIdx], posRatio)) break;
                    }
                }
                pathIdx = nextPathIdx;
                nextPathIdx = (pathIdx + dir + length) % length;
            }

            float from = rail.vertexRatio[pathIdx];
            float to = rail.vertexRatio[nextPathIdx];
            if (dir == -1 && pathIdx == 0)
            {
                from = 1;
            }
            if (dir == 1 && nextPathIdx == 0)
            {
                to = 1;
            }

            mover.position = ((to - posRatio) * rail.vertex[pathIdx] + (posRatio - from) * rail.vertex[nextPathIdx]) / (to - from);
        }

        /// <summary>
        /// Inclusive range test that accepts its bounds in either order.
        /// </summary>
        static bool IsWithin(float range1, float range2, float num)
        {
            return Math.Min(range1, range2) <= num && num <= Math.Max(range1, range2);
        }
    }
}
