/*
 * Hook that moves along a Rail. Its only AI is AIMoveOnRail, Update just runs the base AI step,
 * and Draw renders the hook sprite at the current position.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.entity.collision;
using SharedProject1.entity.mover.ai;
using SharedProject1.graphics;
using SharedProject1.stage;

namespace SharedProject1.entity.mover
{
    class MoverHook : Mover
    {
        public MoverHook(Stage stage, Rail rail)
            : base(stage)
        {
            sprite = Art.Hook;
            SetSize(new Vector2(16, 16));
            AddAI(new AIMoveOnRail(this, rail));
        }

        public override void Update()
        {
            base.Update();
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            sprite.Draw(spriteBatch, position);
        }
    }
}
