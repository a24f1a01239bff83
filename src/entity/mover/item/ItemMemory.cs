/*
 * A memory pickup that is built without gravity, so it neither falls nor collides with walls. On
 * creation it adds a glitter effect to the stage. It draws one tile from the item tileset.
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
    class ItemMemory : FallingItem
    {
        public readonly int Id;
        /// <summary>
        /// Copied from the stage at construction, so it keeps that value even if the stage's number
        /// changes later.
        /// </summary>
        public readonly int StageNumber;
        /// <summary>
        /// Index of the tile drawn from Art.ItemTileset.
        /// </summary>
        private int tileId;

        public ItemMemory(SharedProject1.stage.Stage stage, Vector2 position, int id, int tileId) : base(stage, false)
        {
            this.position = position;
            Id = id;
            this.StageNumber = stage.StageNumber;
            this.tileId = tileId;
            SetSize(new Vector2(16, 16));
            sprite = Art.ItemTileset;
            stage.AddEffect(new ItemGlitterEffect(this));
        }
        
        public override void Draw(SpriteBatch spriteBatch)
        {
            sprite.Draw(spriteBatch, position, tileId);
        }
    }
}
