/*
 * Leftward brush wipe used for scene changes. A brush image slides horizontally across the screen,
 * and an EffectColor rectangle covers one side of it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SharedProject1.effect.scene_change {
	class BrushLeftDrawer : BrushDrawer {

		public override void DrawFadeIn (SpriteBatch spriteBatch, float ratio)
		{
			// x1 lies between the screen width, where the image sits just off the right edge, and
			// minus its width, where it sits just off the left edge.
			int x1 = (int)LinearInterpolation (screenSize.X, -imageDistSize.X, ratio);
			int y1 = 0;
			int w1 = (int)imageDistSize.X;
			int h1 = (int)imageDistSize.Y;
			Rectangle imageRectangle = new Rectangle (x1, y1, w1, h1);
			DrawBrushImage (spriteBatch, imageRectangle, BrushDrawer.Direction.Left);

			// 画像右端のx座標から、画面右端のx座標までを塗り潰す
			int x2 = x1 + w1;
			int y2 = 0;
			int x3 = (int)screenSize.X;
			int y3 = (int)screenSize.Y;
			// Fade-in fills the area behind the image, up to the right edge of the screen, so the
			// covered area grows as the image moves left.
			Rectangle rect = new Rectangle (x2, y2, x3 - x2, y3 - y2);
			graphics.Primitives2D.FillRectangle (spriteBatch, rect, EffectColor);
		}

		public override void DrawFadeOut (SpriteBatch spriteBatch, float ratio)
		{
			int x1 = (int)LinearInterpolation (screenSize.X, -imageDistSize.X, ratio);
			int y1 = 0;
			int w1 = (int)imageDistSize.X;
			int h1 = (int)imageDistSize.Y;

			Rectangle imageRectangle = new Rectangle (x1, y1, w1, h1);
			DrawBrushImage (spriteBatch, imageRectangle, BrushDrawer.Direction.Right);
			// 画像左端のx座標まで、画面左端から塗り潰す

			int x2 = 0;
			int y2 = 0;

			// Fade-out fills only the area left of the image, so the cover shrinks as the image
			// moves left and the new scene shows behind it.
			int x3 = x1;
			int y3 = (int)screenSize.Y;

			Rectangle rect = new Rectangle (x2, y2, x3 - x2, y3 - y2);
			graphics.Primitives2D.FillRectangle (spriteBatch, rect, EffectColor);
		}
	}
}
