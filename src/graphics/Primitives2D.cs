using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SharedProject1.graphics
{
    /// <summary>
    /// Rectangles, lines and arcs drawn with a 1x1 white texture. Angles are radians, 0 pointing
    /// right and growing clockwise on screen.
    /// </summary>
    static class Primitives2D
    {
        private static Texture2D pixel;

        private static Texture2D Pixel(SpriteBatch spriteBatch)
        {
            if (pixel == null || pixel.GraphicsDevice != spriteBatch.GraphicsDevice)
            {
                pixel = new Texture2D(spriteBatch.GraphicsDevice, 1, 1);
                pixel.SetData(new[] { Color.White });
            }
            return pixel;
        }

        public static void FillRectangle(SpriteBatch spriteBatch, Rectangle rect, Color color)
        {
            spriteBatch.Draw(Pixel(spriteBatch), rect, color);
        }

        public static void DrawLine(SpriteBatch spriteBatch, float x1, float y1, float x2, float y2, Color color, float thickness)
        {
            DrawLine(spriteBatch, new Vector2(x1, y1), new Vector2(x2, y2), color, thickness);
        }

        /// <summary>
        /// A 1x1 pixel stretched to the line's length and thickness, turned to its angle.
        /// </summary>
        public static void DrawLine(SpriteBatch spriteBatch, Vector2 point1, Vector2 point2, Color color, float thickness)
        {
            Vector2 diff = point2 - point1;
            float angle = (float)Math.Atan2(diff.Y, diff.X);
            spriteBatch.Draw(Pixel(spriteBatch), point1, null, color, angle, new Vector2(0, 0.5f),
                new Vector2(diff.Length(), thickness), SpriteEffects.None, 0);
        }

        /// <summary>
        /// Sweeps clockwise from startingAngle through radians, as sides straight lines.
        /// </summary>
        public static void DrawArc(SpriteBatch spriteBatch, Vector2 center, float radius, int sides, float startingAngle, float radians, Color color, float thickness)
        {
            float step = radians / sides;
            for (int i = 0; i < sides; i++)
            {
                DrawLine(spriteBatch, PointOnCircle(center, radius, startingAngle + step * i),
                    PointOnCircle(center, radius, startingAngle + step * (i + 1)), color, thickness);
            }
        }

        /// <summary>
        /// Like DrawArc, but sweeps counter-clockwise from startingAngle.
        /// </summary>
        public static void DrawInversedArc(SpriteBatch spriteBatch, Vector2 center, float radius, int sides, float startingAngle, float radians, Color color, float thickness)
        {
            DrawArc(spriteBatch, center, radius, sides, startingAngle, -radians, color, thickness);
        }

        private static Vector2 PointOnCircle(Vector2 center, float radius, float angle)
        {
            return center + radius * new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }
    }
}
