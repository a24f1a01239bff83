/*
 * Draws a scrolling band of clouds with a grey fill beneath it and keeps it under the view. Each
 * update snaps its anchor sideways in 128-unit steps to follow the view and sets its height to a
 * third of the view's Y plus 400. It stays until its public delete flag is set.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.graphics;
using SharedProject1.stage;
using SharedProject1.entity;


namespace SharedProject1.effect.stage
{
    class CloudEffect : StageEffect
    {
        /// <summary>
        /// This offset is static, so every cloud effect shares the same drift.
        /// </summary>
        static private Vector2 diff;
        public bool delete;
        private Vector2 cloudPosition = new Vector2(128.0F, 608.0F);

        public CloudEffect() : base(Depth.Front, new Vector2(128.0f, 64.0f)) { }

        protected override Vector2 EffectPos
        {
            get { return cloudPosition; }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // draw cloud
            graphics.Primitives2D.FillRectangle(spriteBatch, new Rectangle((int)View.GetViewPosition().X - 384, (int)cloudPosition.Y + 32, 768, 256), new Color(157, 157, 157));
            for (int x = -512; x <= 512; x += 128){
                spriteBatch.Draw(Art.Cloud, cloudPosition + diff + new Vector2(x, 0), Color.White);
            }
        }

        public override bool Update()
        {
            Vector2 pos = View.GetViewPosition();
            int px = (int)(pos.X - cloudPosition.X);
            cloudPosition.Y = pos.Y / 3 + 400;
            if (px > 128)
            {
                cloudPosition.X += 128;
            }
            else if (px < 0)
            {
                cloudPosition.X -= 128;
            }

            diff.X += Entity.PlaySpeed;
            // The drift wraps back by one tile width (128) after passing 64, which keeps it near
            // -64..64 so the tiled row stays seamless.
            if (diff.X > 64f)
            {
                diff.X -= 128f;
            }


            return delete;
        }
    }
}
