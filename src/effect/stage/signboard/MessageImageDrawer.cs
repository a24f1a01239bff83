/*
 * Lays out a signboard image inside a balloon. The balloon is the image size plus 32 by 80 pixels,
 * and Draw places the image horizontally centred, 20 pixels from the top, in the balloon's own
 * coordinates.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SharedProject1.effect.stage.signboard
{
    /// <summary>
    /// 看板の画像を画像を表示する実装。
    /// </summary>
    class MessageImageDrawer : MessageDrawer {
        private readonly Texture2D image;
        public Vector2 BalloonSize
        {
            get;
            private set;
        }
        public MessageImageDrawer(Texture2D image)
        {
            this.image = image;
            var imageSize = new Vector2(image.Width, image.Height);
            BalloonSize = imageSize + new Vector2(32, 80);
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            // E.g. a 100x60 image gives a 132x140 balloon and is drawn at (16, 20).
            spriteBatch.Draw(image, new Vector2((BalloonSize.X - image.Width) / 2, 20), Color.White);
        }
    }
}
