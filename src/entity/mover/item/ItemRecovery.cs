/*
 * A recovery pickup drawn as one tile of the item tileset. Unlike the memory, scroll and weapon
 * items, the caller chooses whether it falls, and it adds no glitter effect.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.effect.stage;
using SharedProject1.entity.mover.item.magic;
using SharedProject1.graphics;
using SharedProject1.sound;
using SharedProject1.util;

namespace SharedProject1.entity.mover.item
{
    class ItemRecovery : FallingItem
    {
        public readonly int Id;
        private int tileId;

        public ItemRecovery(SharedProject1.stage.Stage stage, Vector2 position, bool hasGravity, int id, int tileId) : base(stage, hasGravity)
        {
            this.position = position;
            Id = id;
            this.tileId = tileId;
            // At 18x18 it is slightly larger than the 16x16 used by the other tileset items.
            SetSize(new Vector2(18, 18));
            sprite = Art.ItemTileset;
        }
        
        public override void Draw(SpriteBatch spriteBatch)
        {
            sprite.Draw(spriteBatch, position, tileId);
        }
    }
}
