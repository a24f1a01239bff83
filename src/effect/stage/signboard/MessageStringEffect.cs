/*
 * Builds a signboard message effect that shows text. It wraps the message in a MessageStringDrawer
 * using the game font in white and passes it, with the position and sign board, to the base class.
 */
using Microsoft.Xna.Framework;

namespace SharedProject1.effect.stage.signboard
{
    /// <summary>
    /// 看板に文字列を表示するエフェクトクラス。
    /// </summary>
    class MessageStringEffect : MessageEffect {
        public MessageStringEffect(Vector2 pos, string message, entity.mover.SignBoard signBoard)
            : base(pos, new MessageStringDrawer(message, graphics.Art.Font, Color.White), signBoard)
        {
        }
    }
}
