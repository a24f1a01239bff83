/*
 * A single grid point of the scroll gesture. It fades in and out each time it is drawn, and slides
 * between the attack button and its own slot as it does. Its `hit` method tests whether a touch
 * segment passes within 4 × radius of its centre. ScrollMagic sets `isLinked` and calls Draw every
 * frame. `hit` reports nothing until Draw has brought the fade all the way up.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.entity.collision;
using SharedProject1.graphics;
using SharedProject1.input;

namespace SharedProject1.ui
{
    class ScrollPoint
    {
        private int radius;
        private Rectangle rect;
        private Texture2D texture;
        private Texture2D texture2;
        private Color color1;
        private Color color2;
        private Rectangle frameRect;
        public Vector2 position;
        /// <summary>
        /// Fade level from 0 to 255, starting at 0. It drives the point's position and colour, and
        /// whether `hit` can succeed.
        /// </summary>
        private int invisibility;

        public int id { get; private set; }
        public Circle circle { get; private set; }
        public bool isLinked { get; set; }

        private Color linkedColor1 = new Color(97, 117, 242);
        private Color linkedColor2 = new Color(146, 235, 254);

        public ScrollPoint(int left,int top,int id)
        {
            radius = (int)(16 * Game1.ScreenSize.X / 1280);
            rect = new Rectangle(left - radius, top - radius, 2 * radius, 2 * radius);
            position = new Vector2(left, top);
            this.id = id;
            texture = Art.ScrollPoint;
            texture2 = Art.ScrollPoint2;
            // The hit circle is four times the drawn radius, which is 64 px at a screen width of
            // 1280.
            circle = new Circle(new Vector2(left, top), 4 * radius);
            frameRect = new Rectangle((int)circle.position.X-4*radius, (int)circle.position.Y - 4*radius, 8 * radius, 8 * radius);
            isLinked = false;


            // Both colours start fully transparent; Draw rewrites every channel before each use.
            color1 = new Color(255, 255, 255, 0);
            color2 = new Color(133, 177, 255, 0);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // With the shared step at -64 and the touch held, the fade goes 0, 64, 128, 192, then
            // 256 clamped to 255, so full in four draws; it falls back the same way on release.
            invisibility += (Input.touches.ContainsKey(((GameUI)(Input.CurrentUI)).attackId) ? -1 : 1) * ScrollMagic.invisibilitysub;
            if (invisibility > 255) invisibility = 255;
            if (invisibility < 0) invisibility = 0;

            // All channels are scaled by the fade, so at 0 the point draws nothing and at 255 it
            // is white.
            color1.R = (byte)invisibility;
            color1.G = (byte)invisibility;
            color1.B = (byte)invisibility;
            color1.A = (byte)invisibility;
            color2.R = (byte)(invisibility * linkedColor1.R/255);
            color2.G = (byte)(invisibility * linkedColor1.G/255);
            color2.B = (byte)(invisibility * linkedColor1.B/255);
            color2.A = (byte)invisibility;

            // Blends from the attack button's corner to the point's own corner: x = (rect.X·inv +
            // button.X·(255−inv))/255, so at inv 0 it sits on the button and at 255 on its slot.
            spriteBatch.Draw(texture2,new Rectangle(
                (rect.X*invisibility+((GameUI)Input.CurrentUI).AttackButton.rect.X*(255-invisibility)) / 255, 
                (rect.Y * invisibility + ((GameUI)Input.CurrentUI).AttackButton.rect.Y * (255 - invisibility)) / 255,
                2*radius, 2*radius),isLinked? color2 : color1);

            // The inner texture uses linkedColor2. It is drawn at half size and offset by
            // radius/2, so it sits inside the outer square.
            color2.R = (byte)(invisibility * linkedColor2.R / 255);
            color2.G = (byte)(invisibility * linkedColor2.G / 255);
            color2.B = (byte)(invisibility * linkedColor2.B / 255);
            color2.A = (byte)invisibility;
            spriteBatch.Draw(texture, new Rectangle(
                (rect.X * invisibility + ((GameUI)Input.CurrentUI).AttackButton.rect.X * (255 - invisibility)) / 255+radius/2,
                (rect.Y * invisibility + ((GameUI)Input.CurrentUI).AttackButton.rect.Y * (255 - invisibility)) / 255 + radius / 2,
                radius, radius),isLinked ? color2 : color1);
        }

        /// <summary>
        /// startとendによって形成される線分の半径4radiusにpositionがあるか
        /// </summary>
        public bool hit(Vector2 start,Vector2 end)
        {
            // The point can't be hit until it is fully faded in.
            if (invisibility != 255) return false;
            // A segment longer than 400 px is treated as the single point `start`.
            if ((start - end).Length() > 400) end = start;
            
            // True only when the foot of the perpendicular from `position` lies strictly between
            // `start` and `end`.
            if (innnerProduct(end - start, position-start)>0 && innnerProduct(end-start,position-start)<innnerProduct(end-start,end-start))
            {
                // d is the length of the projection of start→position onto the segment. By
                // Pythagoras, the next line compares the squared distance to the line with
                // (4·radius)²; with radius 16, within 64 px counts.
                float d = innnerProduct(end - start, position - start) / (end - start).Length();
                return ((position - start).Length() * (position - start).Length() - d * d) < 16*radius*radius;
            }
            else
                return Collision.on(start, this.circle)
                    || Collision.on(end, this.circle);
        }

        /// <summary>
        /// The dot product, used by `hit` for projections and squared lengths.
        /// </summary>
        public float innnerProduct(Vector2 S,Vector2 E)
        {
            return S.X * E.X + S.Y * E.Y;
        }
    }
}
