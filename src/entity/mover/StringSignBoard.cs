/*
 * Signboard that shows fixed text. It adds a MessageStringEffect at the board's horizontal centre
 * on its top edge, linked back to this board.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.effect.stage.signboard;
using SharedProject1.graphics;
using SharedProject1.stage;

namespace SharedProject1.entity.mover
{
    class StringSignBoard : SignBoard
    {
        public StringSignBoard(Stage stage, Vector2 position,string text)
            : base(stage, position)
        {
            
            Vector2 effectPosition = this.position+new Vector2(Art.SignBoard.Width/2,0);
            stage.AddEffect(new MessageStringEffect(effectPosition, text, this));
        }
    }
}
