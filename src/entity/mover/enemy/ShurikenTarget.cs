/*
 * A one-hit-point enemy whose behaviour comes from AITarget. Update runs the base update and then
 * UpdatePosition.
 */
using Microsoft.Xna.Framework;
using SharedProject1.entity.mover.ai;
using SharedProject1.graphics;
using SharedProject1.stage;

namespace SharedProject1.entity.mover.enemy
{
    class ShurikenTarget : Enemy
    {
        public ShurikenTarget(Stage stage, Vector2 position) : base(stage, 1)
        {
            SetSize(new Vector2(16, 16));
            this.position = position;
            sprite = Art.ShurikenTarget;
            AddAI(new AITarget(this));
            // The hit box is 14 by 16, one unit narrower on each side than the 16 by 16 size.
            body.LeftTop = new Vector2(-7, -8);
            body.RightBottom = new Vector2(7, 8);
        }

        public override void Update()
        {
            base.Update();
            UpdatePosition();
        }

        public override bool CanBeHurt()
        {
            return true;
        }
    }
}
