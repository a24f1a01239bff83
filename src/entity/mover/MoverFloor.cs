/*
 * Platform that follows a Rail through AIMoveOnRail. It plays a reversible animation whose
 * direction flips whenever it moves left.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.entity.collision;
using SharedProject1.entity.mover.ai;
using SharedProject1.graphics;
using SharedProject1.stage;
using System;

namespace SharedProject1.entity.mover
{
    class MoverFloor : Mover
    {
        private readonly ReversibleAnimation anime;

        public MoverFloor(Stage stage, Rail rail)
            : base(stage)
        {
            sprite = Art.Floor;
            SetSize(new Vector2(16, 16));
            AddAI(new AIMoveOnRail(this, rail));
            // The frame delay scales inversely with rail speed and is at least 1: speed 0.5 gives
            // 6, and speed 2 gives 1.
            int delta = Math.Max((int)(3/rail.speed), 1);
            anime = new ReversibleAnimation(sprite, delta);
        }

        public override void Update()
        {
            base.Update();
            anime.Update();
            anime.SetPlayDirection(velocity.X < 0);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            anime.Draw(spriteBatch, position);
        }
    }
}
