/*
 * Static 16×16 tile that draws one stored tile index at its position and never updates. Without
 * the castle flag it uses the foreground tileset, while the scenery tiles use the background one.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.stage;
using SharedProject1.graphics;

namespace SharedProject1.entity
{
    class Wall : Entity
    {
        private readonly int tileId;

        public Wall(Stage stage, Vector2 position, int tileId)
            : this(stage, position, tileId, false) { }

        public Wall(Stage stage, Vector2 position, int tileId, bool isCastleCeiling)
            : base(stage)
        {
            this.position = position;
            this.sprite = isCastleCeiling ? Art.CastleCeilingTileset : Art.ForegroundTileset;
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
