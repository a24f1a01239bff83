/*
 * Axis-aligned rectangle stored as its four edges; each corner property reads or writes the two
 * edges that meet there.
 */
using Microsoft.Xna.Framework;

namespace SharedProject1.entity.collision
{
	struct Box
	{
		public float left;
		public float right;
		public float top;
		public float bottom;

		public Vector2 LeftTop { get => new Vector2(left, top); set { left = value.X; top = value.Y; } }
		public Vector2 LeftBottom { get => new Vector2(left, bottom); set { left = value.X; bottom = value.Y; } }
		public Vector2 RightTop { get => new Vector2(right, top); set { right = value.X; top = value.Y; } }
		public Vector2 RightBottom { get => new Vector2(right, bottom); set { right = value.X; bottom = value.Y; } }

		public Box(Vector2 leftTop, Vector2 rightBottom)
		{
			left = leftTop.X;
			top = leftTop.Y;
			right = rightBottom.X;
			bottom = rightBottom.Y;
		}

		/// <summary>
		/// Keeps the left-top corner and moves right and bottom, e.g. left 10, top 20 with size
		/// (30, 40) gives right 40, bottom 60 and Center (25, 40).
		/// </summary>
		public void SetSize(Vector2 size)
		{
			RightBottom = LeftTop + size;
		}

		public float Width => right - left;
		public float Height => bottom - top;

		public Vector2 Size => new Vector2(Width, Height);

		public Vector2 Center => (LeftTop + RightBottom) / 2;
	}
}
