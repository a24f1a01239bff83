/*
 * Draws a signboard message and exposes the size of its balloon.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace SharedProject1.effect.stage.signboard {
	interface MessageDrawer {
		Vector2 BalloonSize { get; }
		void Draw(SpriteBatch spriteBatch);
	}
}
