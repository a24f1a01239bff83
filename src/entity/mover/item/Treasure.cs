/*
 * A treasure pickup that falls or stays put depending on hasGravity. It adds a glitter effect to
 * the stage and has no Draw override of its own, only the Art.Treasure sprite.
 */
using SharedProject1.effect.stage;
using SharedProject1.graphics;

namespace SharedProject1.entity.mover.item
{
    class Treasure : FallingItem
    {
        public Treasure(SharedProject1.stage.Stage stage, Microsoft.Xna.Framework.Vector2 position, bool hasGravity)
            : base(stage, hasGravity)
        {
            this.position = position;
            SetSize(new Microsoft.Xna.Framework.Vector2(16, 16));
            sprite = Art.Treasure;
            stage.AddEffect(new ItemGlitterEffect(this));
        }
    }
}
