/*
 * Shows a door icon with a circular progress arc above a point while a tap on a stage door is
 * held. Progress comes from outside through SetTapTime on a 0 to 100 scale. The effect stays
 * hidden below 2 and ends at 100 or when Kill is called.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.graphics;
using SharedProject1.util;

namespace SharedProject1.effect.stage
{
    class StageDoorLoadEffect : StageEffect
    {
        private float tapTime;

        private Vector2 position;

        private readonly Vector2 diff = new Vector2(0, 20);

        private bool isExpired;

        public StageDoorLoadEffect(Vector2 position) : base(Depth.Front, new Vector2(30f))
        {
            this.position = position;
        }

        protected override Vector2 EffectPos
        {
            get { return position; }
        }

        public void SetTapTime(float tapTime)
        {
            this.tapTime = tapTime;
        }

        public void Kill()
        {
            this.isExpired = true;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (tapTime < 2f)
            {
                return;
            }

            spriteBatch.Draw(Art.StageDoorUI, new Rectangle((int)(position - diff).X - 8, (int)(position - diff).Y - 8, 16, 16),
                Color.White);
            // The arc starts at 270 degrees and sweeps a share of a full turn; for example,
            // tapTime 25 sweeps a quarter circle.
            Primitives2D.DrawArc(spriteBatch, position - diff, 15, 50, MathHelper.ToRadians(270), MathHelper.TwoPi * tapTime / 100, Color.White, 2f);
        }

        public override bool Update()
        {
            return tapTime >= 100 || isExpired;
        }
    }
}
