/*
 * Path for rail-moving entities, built from a map object's origin plus its polyline offsets. It
 * stores absolute vertices and the total length, including the closing segment when closed. It
 * also stores each vertex's cumulative fraction of that length, and an unsigned speed whose
 * original sign becomes initDir. TranslatedRail returns a shifted copy.
 */
using Microsoft.Xna.Framework;
using SharedProject1.entity.collision;
using SharedProject1.stage;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace SharedProject1.entity.mover
{
    class Rail
    {
        public readonly List<Vector2> vertex;
        public readonly float[] vertexRatio;
        public readonly float speed;
        public readonly float length;
        public readonly float initPosRatio;
        public readonly bool isClosed;

        public readonly int initDir;
        
        public Rail(Stage stage, Objects obj)
        {
            this.speed = obj.properties.speed;
            this.initPosRatio = obj.properties.initPos;
            this.isClosed = obj.properties.isClosed;

            this.vertex = new List<Vector2>();
            this.vertexRatio = new float[obj.polyline.Length];

            Vector2 origin = new Vector2(obj.x, obj.y);
            foreach (var item in obj.polyline)
            {
                this.vertex.Add(new Vector2(origin.X + item.x, origin.Y + item.y));
            }

            // isClosed is set above because GetLength reads it.
            this.length = GetLength();

            vertexRatio[0] = 0;
            for (int i = 1; i < vertex.Count; i++)
            {
                // Vertices (0,0),(30,0),(30,40): open, length 70 and ratios 0, 0.43, 1. Closed,
                // length 120 and ratios 0, 0.25, 0.58.
                vertexRatio[i] = vertexRatio[i - 1] + Vector2.Distance(vertex[i - 1], vertex[i]) / length;
            }

            if (speed >= 0)
            {
                initDir = 1;
            }
            else
            {
                // E.g. speed −2 is stored as 2 with initDir −1.
                speed = -speed;
                initDir = -1;
            }
        }

        private Rail(Rail rail)
        {
            this.vertex = new List<Vector2>(rail.vertex);
            this.vertexRatio = (float[])rail.vertexRatio.Clone();
            this.speed = rail.speed;
            this.length = rail.length;
            this.initPosRatio = rail.initPosRatio;
            this.isClosed = rail.isClosed;
            this.initDir = rail.initDir;
        }

        private float GetLength()
        {
            float dist = 0;
            for(int i = 0; i < vertex.Count - 1; i++)
            {
                dist += Vector2.Distance(vertex[i], vertex[i + 1]);
            }
            if (isClosed)
            {
                dist += Vector2.Distance(vertex[vertex.Count-1], vertex[0]);
            }
            return dist;
        }

        public static Rail TranslatedRail(Rail rail, Vector2 delta)
        {
            // The copy owns its vertex list, so shifting it leaves the source rail alone. Length
            // and ratios stay valid because distances are unchanged.
            Rail ret = new Rail(rail);
            
            for(int i = 0; i < ret.vertex.Count; i++)
            {
                ret.vertex[i] += delta;
            }
            return ret;
        }

    }
}
