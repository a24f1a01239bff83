/*
 * Line segment between two points, used by Collision's segment tests.
 */
using Microsoft.Xna.Framework;

namespace SharedProject1.entity.collision
{
	struct Line
	{
		public Vector2 start;
		public Vector2 end;

		public Line(Vector2 start, Vector2 end)
		{
			this.start = start;
			this.end = end;
		}
	}
}
