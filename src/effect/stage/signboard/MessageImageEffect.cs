/*
 * Builds a signboard message effect that shows an image. It wraps the texture in a
 * MessageImageDrawer and passes it, with the position and sign board, to the base class.
 */
using Microsoft.Xna.Framework;

namespace SharedProject1.effect.stage.signboard
{
    /// <summary>
    /// 看板のメッセージの画像を表示するエフェクトクラス。
    /// </summary>
    class MessageImageEffect : MessageEffect {
        public MessageImageEffect(Vector2 pos, Microsoft.Xna.Framework.Graphics.Texture2D image, entity.mover.SignBoard signBoard)
            : base(pos, new MessageImageDrawer(image), signBoard)
        {
        }
    }
}
