/*
 * Shows one of five fixed board images centered on a world position, chosen by an id, and removes
 * it after a set time. Update counts toward 180 at a rate that depends on the id, and Draw looks
 * the image up again on every frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.entity;
using SharedProject1.graphics;
using SharedProject1.stage;
using SharedProject1.util;

namespace SharedProject1.effect.stage
{
    class CaltedorMessageWindowEffect : StageEffect
    {
        Vector2 position;

        int timer;

        int id;

        public CaltedorMessageWindowEffect(int id, Vector2 position) : base(Depth.Front, new Vector2(128.0F))
        {
            this.position = position;
            this.id = id;
        }

        protected override Vector2 EffectPos
        {
            get { return position; }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            Vector2 drawPosition;
            Texture2D tex;
            // Ids 0 to 4 each pick an image and center it by subtracting half its size; any other
            // id draws nothing.
            switch (id)
            {
                case 0:
                    tex = Art.boardImageManager.GetImage("Castle");
                    // Integer halving rounds down, so an image with an odd width sits half a pixel
                    // left of true center.
                    drawPosition = position - new Vector2(tex.Width / 2, tex.Height / 2);
                    break;
                case 1:
                    tex = Art.boardImageManager.GetImage("Treasure");
                    drawPosition = position - new Vector2(tex.Width / 2, tex.Height / 2);
                    break;
                case 2:
                    tex = Art.boardImageManager.GetImage("!");
                    drawPosition = position - new Vector2(tex.Width / 2, tex.Height / 2);
                    break;
                case 3:
                    tex = Art.boardImageManager.GetImage("clap");
                    drawPosition = position - new Vector2(tex.Width / 2, tex.Height / 2);
                    break;
                case 4:
                    tex = Art.boardImageManager.GetImage("memory");
                    drawPosition = position - new Vector2(tex.Width / 2, tex.Height / 2);
                    break;
                default:
                    return;


            }

            spriteBatch.Draw(tex, drawPosition, Color.White);
        }

        public override bool Update()
        {
            // Ids 2, 3 and every id above 4 count by two and expire after 90 updates; ids 0, 1, 4
            // and negative ids count by one and last 180 updates.
            if(id >= 2 && id != 4)
            {
                timer += 2;
            }
            else
            {
                timer++;
            }
            if (timer >= 180)
            {
                return true;
            }
            return false;
        }
    }
}
