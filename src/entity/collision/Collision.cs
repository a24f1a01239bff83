/*
 * Overlap tests between entities, boxes, points, circles and line segments. Every comparison uses
 * >= or <=, so shapes that only touch count as colliding. An entity is treated as a box centred on
 * its position, extending half of Size each way.
 */
using Microsoft.Xna.Framework;

namespace SharedProject1.entity.collision
{
	static class Collision
	{
		public static bool on(Entity a, Entity b)
		{
			// Two intervals overlap when each one's high end reaches the other's low end, checked
			// on X and then on Y.
			if (a.position.X + a.Size.X / 2 >= b.position.X - b.Size.X / 2 && b.position.X + b.Size.X / 2 >= a.position.X - a.Size.X / 2
				&& a.position.Y + a.Size.Y / 2 >= b.position.Y - b.Size.Y / 2 && b.position.Y + b.Size.Y / 2 >= a.position.Y - a.Size.Y / 2)
			{
				return true;
			}

			return false;
		}

		public static bool on(Box a, Box b)
		{
			if (a.right >= b.left && b.right >= a.left
				&& a.bottom >= b.top && b.bottom >= a.top)
			{
				return true;
			}

			return false;
		}

		public static bool on(Vector2 point, Box box)
		{
			if (box.right >= point.X && point.X >= box.left
				&& box.bottom >= point.Y && point.Y >= box.top)
			{
				return true;
			}

			return false;
		}


		public static bool on(Vector2 point, Entity entity)
		{
			if (entity.position.X + entity.Size.X / 2 >= point.X && point.X >= entity.position.X - entity.Size.X / 2
				&& entity.position.Y + entity.Size.Y / 2 >= point.Y && point.Y >= entity.position.Y - entity.Size.Y / 2)
			{
				return true;
			}

			return false;
		}

        public static bool on(Vector2 point, Circle circle)
        {
            return (circle.position - point).LengthSquared() <= circle.radius * circle.radius;
        }

        public static bool on(Rectangle rect, Entity entity)
		{
			if (rect.Right >= entity.position.X - entity.Size.X / 2 && entity.position.X + entity.Size.X / 2 >= rect.Left
				&& rect.Bottom >= entity.position.Y - entity.Size.Y / 2 && entity.position.Y + entity.Size.Y / 2 >= rect.Top)
			{
				return true;
			}

			return false;
		}

		public static bool on(Line line1, Line line2)
		{
			// d is the cross product of the two directions; parallel segments give 0 and are
			// reported as not crossing, even when they are collinear and overlap.
			var d = Cross(line1.end - line1.start, line2.end - line2.start);
			if (d == 0) { return false; }

			var p = Cross(line2.start - line1.start, (line1.end - line1.start)) / d;
			var q = Cross(line2.start - line1.start, (line2.end - line2.start)) / d;

			// Both values are fractions along the segments. E.g. (0,0)-(2,0) against (1,-1)-(1,1)
			// gives d 4 and both values 0.5, so the segments cross.
			return (0 <= p && p <= 1 && 0 <= q && q <= 1);
		}

		public static float Cross(Vector2 value1, Vector2 value2)
		{
			return value1.X * value2.Y - value2.X * value1.Y;
		}

		public static bool on(Line line, Box box)
		{
			// A segment wholly inside the box crosses no edge, so the endpoint checks catch that
			// case before the four edge tests.
			if (on(line.start, box) || on(line.end, box))
			{
				return true;
			}

			return on(line, new Line(box.LeftTop, box.LeftBottom))
				|| on(line, new Line(box.RightTop, box.RightBottom))
				|| on(line, new Line(box.LeftTop, box.RightTop))
				|| on(line, new Line(box.LeftBottom, box.RightBottom));
		}

		public static bool on(Line line, Entity entity)
		{
			if (on(line.start, entity) || on(line.end, entity))
			{
				return true;
			}

			return on(line, entity.LeftLine())
				|| on(line, entity.RightLine())
				|| on(line, entity.HeadLine())
				|| on(line, entity.FootLine());
		}
	}
}
