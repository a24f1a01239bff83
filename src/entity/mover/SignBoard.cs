/*
 * Base for signboards. The given position is shifted up and left by 8 px, and the board texture is
 * drawn with its top-left corner there.
 */
using Microsoft.Xna.Framework;
using SharedProject1.graphics;
using SharedProject1.stage;
using Microsoft.Xna.Framework.Graphics;

namespace SharedProject1.entity.mover
{
    abstract class SignBoard : Mover
    {
        public SignBoard(Stage stage, Vector2 position)
            : base(stage)
        {
            this.position = position;
            this.position.Y -= 8;
            this.position.X -= 8;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(Art.SignBoard, position, Color.White);
        }
    }
}
