/*
 * An invincible projectile that flies on a gravity arc, damages on touch with the archer's attack
 * value and vanishes through AIVanish. Each Update moves it and then derives arrowID, one of 16
 * sprite frames, from its heading. Draw uses arrowID, so the drawn frame points along the flight
 * path.
 */
using SharedProject1.effect.stage;
using SharedProject1.entity.collision;
using SharedProject1.entity.mover.ai;
using SharedProject1.game_parameter;
using SharedProject1.graphics;
using SharedProject1.sound;
using SharedProject1.stage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace SharedProject1.entity.mover.enemy
{
    internal class Arrow : Enemy
    {
        private const int ANIME_INTERVAL = 2;
        private readonly ReversibleAnimation anime;
        public int arrowID;
        private const float GRAVITY = 0.04f;
        /// <summary>
        /// Update recomputes arrowID every frame, so a value set here lasts only until the next
        /// Update.
        /// </summary>
        public void ChangeArrowID(int id)
        {
            arrowID = id;
        }

        /// <summary>
        /// initialVelocity is the launch velocity; gravity then bends it into an arc.
        /// </summary>
        public Arrow(Stage stage, Vector2 position, Vector2 initialVelocity)
                : base(stage, HP_INVINCIBLE)
        {
            SetSize(new Vector2(16, 16));
            this.position = position;
            sprite = Art.Arrow;
            anime = new ReversibleAnimation(sprite, ANIME_INTERVAL);
            velocity.X = initialVelocity.X;
            velocity.Y = initialVelocity.Y;

            EnemyParameter.ArcherParameter param = GameParameter.Enemy.archer;

            AIMoveWithGravity aiGravity = new AIMoveWithGravity(this);

            // Set on the AI before it is added, so every step of the arc uses 0.04.
            aiGravity.gravity = GRAVITY;

            AddAI(new AITouchDamage(this, param.atk, true));
            AddAI(new AIVanish(this));
            AddAI(aiGravity);


            body.LeftTop = new Vector2(-2, -2);
            body.RightBottom = new Vector2(2, 2);
        }

        public override void Update()
        {
            base.Update();
            UpdatePosition();
            anime.Update();
            anime.SetPlayDirection(velocity.X < 0);
            // Gives the heading angle in units of π/8, or 16 steps per turn. Screen Y points down,
            // so -velocity.Y is up: velocity (1,-1) gives atan(1) = π/4, which is arrowID 2.
            arrowID = (int)(Math.Atan(-velocity.Y / velocity.X) / Math.PI * 8);
            // Moving down and right gives a negative angle, which is lifted by a full turn: (1,1)
            // gives -π/4 + 2π, which is arrowID 14.
            if (velocity.Y > 0)
            {
                arrowID = (int)((Math.Atan(-velocity.Y / velocity.X) + 2 * Math.PI) / Math.PI * 8);
            }
            // Leftward motion overrides the branch above, because atan only covers the right
            // half-plane. Adding π maps (-1,-1) to 3π/4 (arrowID 6) and (-1,1) to 5π/4 (arrowID
            // 10).
            if (velocity.X < 0)
            {
                arrowID = (int)((Math.Atan(-velocity.Y / velocity.X) + Math.PI) / Math.PI * 8);

            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            sprite.Draw(spriteBatch, position, arrowID);
        }

        public override bool CanBeHurt()
        {
            return false;
        }
    }
}
