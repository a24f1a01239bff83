/*
 * Static 16×16 decoration that stores one tile index and a tileset when built, then draws that
 * tile at its position every frame. Its Update does nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.stage;
using SharedProject1.graphics;

namespace SharedProject1.entity
{
    class FrontScenery:Entity
    {
        private readonly int tileId;

        public FrontScenery(Stage stage, Vector2 position, int tileId)
            : this(stage, position, tileId, false) { }

        public FrontScenery(Stage stage, Vector2 position, int tileId, bool isCastleCeiling)
            : base(stage)
        {
            this.position = position;
            // The flag picks the castle ceiling sheet. The three-argument constructor passes
            // false, so it falls back to the background sheet.
            this.sprite = isCastleCeiling ? Art.CastleCeilingTileset : Art.BackgroundTileset;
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
