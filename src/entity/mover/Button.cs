/*
 * Base for buttons the player presses by landing on them (Normal) or hitting them from below
 * (Inverse). Update advances a coroutine one step per frame. The coroutine waits for a press,
 * plays the button sound, and shrinks the sprite over DisappearTimeLen frames scaled by PlaySpeed.
 * It then calls the subclass's ProcessAfterPushed once and marks the button expired.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.entity.collision;
using SharedProject1.entity.mover.player;
using SharedProject1.sound;
using SharedProject1.stage;
using System.Collections;

namespace SharedProject1.entity.mover
{
    abstract class Button : Mover
    {
        private readonly Type type;

        private const int DisappearTimeLen = 7;
        private float disappearTimer;

        /// <summary>
        /// Created once in the constructor. After the coroutine finishes, further MoveNext calls do
        /// nothing.
        /// </summary>
        private readonly IEnumerator coUpdateItr;
        
        public Button(Stage stage, Vector2 position, Type type)
            : base(stage)
        {
            this.position = position;
            SetSize(new Vector2(16, 16));
            this.disappearTimer = 0;
            this.coUpdateItr = CoUpdate();
            this.type = type;
        }
        public sealed override void Update()
        {
            coUpdateItr.MoveNext();
        }

        private IEnumerator CoUpdate()
        {
            while (!isPressedByPlayerNow())
            {
                yield return null;
            }

            Sound.Button.Play();

            for (float frame=0;frame<DisappearTimeLen;frame+=PlaySpeed)
            {
                disappearTimer = frame;

                yield return null;
            }

            disappearTimer = DisappearTimeLen;

            ProcessAfterPushed();
            isExpired = true;

            yield break;
        }

        public abstract void ProcessAfterPushed();

        private bool isPressedByPlayerNow()
        {
            Player player = stage.player;
            if (player.IsDead())
            {
                return false;
            }
            // Normal: the player's bottom lies in the button's top third, they overlap
            // horizontally, and the player moves down (positive Y). Inverse mirrors this, with the
            // player's top in the bottom third while moving up.
            return type==Type.Normal
                ?
                (
                    Body.top <= player.Body.bottom
                    && player.Body.bottom <= Body.top + Body.Height / 3
                    && Body.left <= player.Body.right
                    && player.Body.left <= Body.right
                    && player.velocity.Y > 0
                )
                :
                (
                    Body.bottom - Body.Height / 3 <= player.Body.top
                    && player.Body.top <= Body.bottom
                    && Body.left <= player.Body.right
                    && player.Body.left <= Body.right
                    && player.velocity.Y < 0
                );
        }

        public sealed override void Draw(SpriteBatch spriteBatch)
        {

            Texture2D t = sprite.Image;
            spriteBatch.Draw(t, Destination(), Color.White);
        }

        private Rectangle Destination()
        {
            // position is the centre, so this is the top-left corner.
            Vector2 pos = position - Size / 2;

            Vector2 newSize = Size;
            // Height shrinks linearly. With disappearTimer 3.5 the ratio is 0.5, so a 16 px button
            // is drawn 8 px tall, with Normal keeping its bottom edge and Inverse its top edge.
            float ratio = (DisappearTimeLen - disappearTimer) / DisappearTimeLen;
            newSize.Y = Size.Y * ratio;

            return type==Type.Normal
                ? new Rectangle((int)pos.X, (int)(pos.Y + Size.Y - newSize.Y), (int)newSize.X, (int)newSize.Y) //normal:下向き
                : new Rectangle((int)pos.X, (int)pos.Y, (int)newSize.X, (int)newSize.Y); //inverse:上向き
        }

        public enum Type
        {
            Normal,
            Inverse,
        }
    }
}
