/*
 * Goal tile that never moves or changes. It keeps one tile index from the background tileset and
 * draws that tile at its position each frame. Update is empty.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.stage;
using SharedProject1.graphics;

namespace SharedProject1.entity
{
    class Goal : Entity
    {
        private readonly int tileId;

        public Goal(Stage stage, Vector2 position, int tileId)
            : base(stage)
        {
            this.position = position;
            this.sprite = Art.BackgroundTileset;
            SetSize(new Vector2(16, 16));
            this.tileId = tileId;
        }

        public override void Update()
        {
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            sprite.Draw(spriteBatch, position, tileId);
        }
    }
}
