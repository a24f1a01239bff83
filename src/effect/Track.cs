/*
 * Ribbon trail behind an entity. step keeps recent positions, newest at index 0, and rebuilds two
 * vertices per point, and draw renders them as an additive triangle strip through the given
 * shader. The trail grows to trackingFrame points while the entity lives and loses one point per
 * step after it expires. step returns true once the trail is empty.
 */
using SharedProject1.entity;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SharedProject1.effect
{
	class Track : Drawer, Stepper
	{
		private Entity entity;
		private int trackingFrame;
		private Vector2[] trackingPoints;
		private int trackingPointLength;
		private readonly float width;
		private readonly Effect effect;
		private readonly VertexPositionTexture[] vertexData;
		private readonly int[] indexData;
		private readonly Texture2D texture;

		public Track(Entity entity, int trackingFrame, float width, Effect effect, Texture2D texture = null) : base(DrawMode.World)
		{
			this.entity = entity;
			this.effect = effect;
			this.trackingFrame = trackingFrame;
			this.width = width;
			this.texture = texture;

			this.vertexData = new VertexPositionTexture[trackingFrame * 2];
			this.indexData = new int[vertexData.Length];

			for (int i = 0; i < trackingFrame; i++)
			{
				// u is 0 on one edge and 1 on the other, and v runs from 0 to 1 along the trail;
				// with trackingFrame 1, v becomes 0/0.
				vertexData[i * 2] = new VertexPositionTexture(Vector3.Zero, new Vector2(0f, i / (float)(trackingFrame - 1)));
				vertexData[i * 2 + 1] = new VertexPositionTexture(Vector3.Zero, new Vector2(1f, i / (float)(trackingFrame - 1)));

				indexData[i * 2] = i * 2;
				indexData[i * 2 + 1] = i * 2 + 1;
			}

			this.trackingPoints = new Vector2[trackingFrame];
		}

		public override bool draw(SpriteBatch s)
		{
			// Needs three points, so the return below is never true and only step signals the end.
			if (trackingPointLength < 3) return false;

			this.effect.Parameters["World"].SetValue(Game1.Instance.effect.World);
			this.effect.Parameters["View"].SetValue(Game1.Instance.effect.View);
			this.effect.Parameters["Projection"].SetValue(Game1.Instance.effect.Projection);
			this.effect.Parameters["ScreenTexture"].SetValue(texture);
			this.effect.CurrentTechnique.Passes[0].Apply();

			var device = Game1.Instance.GraphicsDevice;
			device.BlendState = BlendState.Additive;
			// 2L−4 triangles use the first 2L−2 vertices, e.g. L = 5 draws 6 triangles over 8 of
			// the 10 vertices, which leaves the last point's pair out.
			device.DrawUserIndexedPrimitives(PrimitiveType.TriangleStrip, vertexData, 0, vertexData.Length, indexData, 0, trackingPointLength * 2 - 4);

			return trackingPointLength == 0;
		}

		public bool step()
		{
			// Shifts the history one slot toward the tail, dropping the oldest counted point,
			// before the new position goes into slot 0.
			for (int i=trackingPointLength-1;i>=1;i--)
			{
				trackingPoints[i] = trackingPoints[i-1];
			}

			if (!entity.isExpired)
			{
				trackingPoints[0] = entity.position;

				if (trackingPointLength < trackingFrame)
				{
					trackingPointLength++;
				}
			}
			else
			{
				// After expiry the head still follows the entity's position while the count
				// shrinks, so the trail retracts toward it.
				trackingPoints[0] = entity.position;

				if (trackingPointLength > 0)
				{
					trackingPointLength--;
				}
			}

			if(trackingPointLength>=2)
			{
				
				for (int i=0;i<trackingPointLength;i++)
				{
					var before = i > 0 ? trackingPoints[i] - trackingPoints[i - 1] : Vector2.Zero;
					var current = i < trackingPointLength - 1 ? trackingPoints[i + 1] - trackingPoints[i] : Vector2.Zero;
					// Averages the incoming and outgoing directions to get a smooth bend; two
					// identical points give a zero vector, which is left unnormalized so that
					// point has zero width instead of a NaN normal.
					var middle = before + current;
					if (middle != Vector2.Zero) middle.Normalize();
					// This is the perpendicular of the bend direction. E.g. points (0,0), (10,0),
					// (20,0) give middle (1,0) and orthogonal (0,-1), and with width 4 the middle
					// point's vertices land at (10,2) and (10,-2).
					var orthogonal = new Vector2(middle.Y, -middle.X);

					vertexData[i * 2].Position = new Vector3(trackingPoints[i] - orthogonal * width / 2, 0);
					vertexData[i * 2 + 1].Position = new Vector3(trackingPoints[i] + orthogonal * width / 2, 0);
				}
			}

			return trackingPointLength == 0;
		}
	}
}
