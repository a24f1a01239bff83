/*
 * VanishingWall variant whose empty Update skips the base button lookup. It draws frame 1 when
 * isOpen is set and frame 0 otherwise.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.stage;

namespace SharedProject1.entity.mover
{
    class StageVanishingWall : VanishingWall
    {
        public StageVanishingWall(Stage stage,Vector2 position,int buttonId)
            : base(stage, position, buttonId)
        {

        }

        public override void Update()
        {
 
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            int id = (isOpen ? 1 : 0);
            sprite.Draw(spriteBatch, position, id);
        }
    }
}
