/*
 * Base for stage effects with a layer depth and a fixed extent centred on the subclass's
 * EffectPos, used to test whether the effect overlaps the screen region.
 */
using SharedProject1.entity.collision;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SharedProject1.effect
{
	abstract class StageEffect
	{
		public enum Depth
		{
			Front, Back
		}

		public Depth LayerDepth { get; private set; }
		private readonly Vector2 effectSize;

		public abstract bool Update();
		public abstract void Draw(SpriteBatch spriteBatch);

		public StageEffect(Depth layerDepth, Vector2 effectSize)
		{
			LayerDepth = layerDepth;
			this.effectSize = effectSize;
		}

		public bool IsWithinScreen(Box screenRegion)
		{
			return Collision.on(screenRegion, EffectRegion);
		}

		private Box EffectRegion
		{
			get
			{
				// E.g. EffectPos (100, 100) with effectSize (32, 32) gives the box (84, 84) to
				// (116, 116); in Collision.on, edges that only touch count as overlap.
				var left = EffectPos - effectSize / 2;
				var right = EffectPos + effectSize / 2;
				return new Box(left, right);
			}
		}

		protected abstract Vector2 EffectPos { get; }
	}
}
