/*
 * Mover built with 0 max HP, so IsDead is true from the start. It has a hook sprite and a 16×16
 * size, but its Draw renders nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.graphics;
using SharedProject1.stage;

namespace SharedProject1.entity.mover
{
    class BossHornHook : Mover
    {
        public BossHornHook(Stage stage, Vector2 position)
            : base(stage, 0)
        {
            this.sprite = Art.Hook;
            SetSize(new Vector2(16, 16));
            this.position = position;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            
        }
    }
}
