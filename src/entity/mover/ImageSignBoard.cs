/*
 * Signboard that looks up an image by name and attaches a MessageImageEffect holding it. The
 * effect is placed at the board's horizontal centre on its top edge.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using SharedProject1.effect.stage.signboard;
using SharedProject1.stage;
using SharedProject1.graphics;

namespace SharedProject1.entity.mover
{
    class ImageSignBoard : SignBoard
    {
        public ImageSignBoard(Stage stage, Vector2 position,string imageName)
            : base(stage, position)
        {

            Texture2D texture = Art.boardImageManager.GetImage(imageName);

            Vector2 effectPosition = this.position + new Vector2(Art.SignBoard.Width / 2, 0);
            stage.AddEffect(new MessageImageEffect(effectPosition,texture, this));
        }
    }
}
