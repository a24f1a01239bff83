/*
 * Base for screen-space effects kept by EffectManager, which files each by LayerDepth and removes
 * it once Update returns true.
 */
using Microsoft.Xna.Framework.Graphics;

namespace SharedProject1.effect
{
	abstract class ScreenEffect
	{
		public enum Depth
		{
			Front, Back
		}

		public readonly Depth LayerDepth;

		public abstract bool Update();
		public abstract void Draw(SpriteBatch spriteBatch);

		public ScreenEffect(Depth layerDepth)
		{
			LayerDepth = layerDepth;
		}
	}
}
