/*
 * Sprite helpers for drawing a texture at a given size around its centre, and for redrawing under
 * a temporary world-batch alpha.
 */
using SharedProject1.graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SharedProject1.effect
{
	class Drawing
	{
		public static void DrawWithSize(SpriteBatch spriteBatch, Texture2D texture, Vector2 pos, Vector2 size)
		{
			// Scale maps texture pixels to the requested size, e.g. a 64×32 texture at size (16,
			// 16) gets (0.25, 0.5); the origin is the texture centre, so pos is where the centre
			// lands.
			var scale = new Vector2(size.X / texture.Width, size.Y / texture.Height);
			spriteBatch.Draw(texture, pos, null, Color.White, 0, new Vector2(texture.Width / 2, texture.Height / 2), scale, SpriteEffects.None, 0);
		}

		public static void DrawLucent(SpriteBatch spriteBatch, float alpha, System.Action drawing)
		{
			// The caller's batch must already be begun, because it is ended here and reopened with
			// the default world setup afterwards.
			spriteBatch.End();
			Game1.Instance.BeginWorldSpriteBatch(alpha);
			drawing.Invoke();
			spriteBatch.End();
			Game1.Instance.BeginWorldSpriteBatch();
		}
	}
}
