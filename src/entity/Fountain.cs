/*
 * A stage entity of fixed 16 by 16 size that plays one of two animations depending on whether it
 * is working. It starts in the working state. StartWork and StopWork switch both the Works flag
 * and the animation that Update advances and Draw renders.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.graphics;
using SharedProject1.stage;

namespace SharedProject1.entity
{
    internal class Fountain : Entity
    {
        public bool Works { get; private set; }
        
        
        private const int ANIME_INTERVAL = 5;
        private readonly Animation workAnime;
        private readonly Animation nonWorkAnime;
        private Animation currentAnime;

        public Fountain(Stage stage, Vector2 position)
            : base(stage)
        {
            this.position = position;
            sprite = Art.Fountain;
            workAnime = new Animation(sprite, ANIME_INTERVAL, 0, 3);
            nonWorkAnime = new Animation(sprite, 1, 4, 4);
            currentAnime = workAnime;
            Works = true;
            SetSize(new Vector2(16, 16));
        }

        public override void Update()
        {
            currentAnime.Update();
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            currentAnime.Draw(spriteBatch, position);
        }

        public void StartWork()
        {
            Works = true;
            // Only the current animation is swapped; neither animation is reset here.
            currentAnime = workAnime;
        }

        public void StopWork()
        {
            Works = false;
            currentAnime = nonWorkAnime;
        }
    }
}
