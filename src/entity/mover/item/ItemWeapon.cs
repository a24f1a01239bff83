/*
 * A weapon pickup built without gravity, so it stays where it is placed. It adds a glitter effect
 * to the stage and draws the tile given by tileId from the item tileset.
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
    class ItemWeapon : FallingItem
    {
        /// <summary>
        /// Identifier supplied by the caller and exposed read-only.
        /// </summary>
        public readonly int Id;
        /// <summary>
        /// Index of the tile drawn from Art.ItemTileset.
        /// </summary>
        private int tileId;

        public ItemWeapon(SharedProject1.stage.Stage stage, Vector2 position, int id, int tileId) : base(stage, false)
        {
            this.position = position;
            Id = id;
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
