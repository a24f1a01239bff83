/*
 * Base for post-processing drawers: it fixes the mode to PostEffect and adds a draw that also
 * receives the scene render target.
 */
using Microsoft.Xna.Framework.Graphics;

namespace SharedProject1.effect
{
	abstract class PostDrawer : Drawer
	{
		public abstract bool draw(RenderTarget2D renderTarget, SpriteBatch spriteBatch);

		public PostDrawer() : base(DrawMode.PostEffect)
		{
		}

		/// <summary>
		/// The plain SpriteBatch overload draws nothing and returns false.
		/// </summary>
		public override bool draw(SpriteBatch s)
		{
			return false;
		}
	}
}
