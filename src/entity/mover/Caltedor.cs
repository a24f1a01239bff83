/*
 * Fixed 16×16 mover with 1 HP, placed at (180,128), that plays one of three animations depending
 * on state. Its animation logic lives in Draw. Pause loops one animation, while HitFloor counts
 * draw calls, playing hitFloor for the first 59 and hitFloorEnd afterward.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.graphics;
using SharedProject1.stage;

namespace SharedProject1.entity.mover
{
    class Caltedor : Mover
    {
        public State state;
        public float counter;
        private readonly Animation pause;
        private readonly Animation hitFloor;
        private readonly Animation hitFloorEnd;

        public Caltedor(Stage stage)
            : base(stage, 1)
        {
            sprite = Art.Caltedor;
            SetSize(new Vector2(16, 16));
            pause = new Animation(sprite, 40, 0, 1, 0);
            hitFloor = new Animation(sprite, 10, 2, 3, 2);
            hitFloorEnd = new Animation(sprite, 30, 4, 5, 5);
            position = new Vector2(180,128);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (state == State.Pause)
            {
                pause.Draw(spriteBatch, position);
                pause.Update();
            }
            else
            {
                // counter advances once per Draw, not by PlaySpeed, and is never reset in this
                // class.
                counter++;
                if (counter < 60)
                {
                    hitFloor.Draw(spriteBatch, position);
                    hitFloor.Update();
                }
                else
                {
                    hitFloorEnd.Draw(spriteBatch, position);
                    hitFloorEnd.Update();
                }
            }
        }

        public enum State
        {
            Pause,
            HitFloor,
        }
    }
}
