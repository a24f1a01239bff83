/*
 * Lays out signboard text inside a balloon sized to the measured text plus 30 pixels each way, and
 * draws the text horizontally centred, 2 pixels from the balloon's top.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SharedProject1.effect.stage.signboard
{
    /// <summary>
    /// 看板に文字列を表示する実装。
    /// </summary>
    class MessageStringDrawer : MessageDrawer {
        private readonly string text;
        private readonly Vector2 textSize;
        private readonly SpriteFont font;
        private readonly Color color;
        public Vector2 BalloonSize
        {
            get;
            private set;
        }
        public MessageStringDrawer(string text, SpriteFont font, Color color)
        {
            // Turns the two-character sequence backslash-n into a real line break before
            // measuring, so MeasureString sees separate lines. E.g. text measuring 200x40 gives a
            // 230x70 balloon and is drawn from x 15.
            text = text.Replace("\\n", "\n");

            this.font = font;
            this.color = color;
            textSize = this.font.MeasureString(text);
            this.text = text;

            BalloonSize = textSize + new Vector2(30, 30);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.DrawString(font, text, new Vector2((BalloonSize.X - textSize.X) / 2, 2), color);
        }
    }
}
