/*
 * Centre and radius of a circle, used by Collision's point test, which compares squared distance
 * against squared radius.
 */
using Microsoft.Xna.Framework;

namespace SharedProject1.entity.collision
{
    class Circle
    {
        public Vector2 position;
        public float radius;

        public Circle(Vector2 position, float radius)
        {
            this.position = position;
            this.radius = radius;
        }
    }
}
