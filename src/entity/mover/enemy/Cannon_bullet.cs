/*
 * An invincible cannon shell that flies straight in one of eight directions at a fixed speed. It
 * damages on touch with the cannon's bullet attack and vanishes through AIVanish. On the Update
 * where it becomes expired, it spawns an explosion effect at its position and plays the hit sound.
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
    internal class Cannon_bullet : Enemy
    {
        private ReversibleAnimation anime;
        public int ANIME_INTERVAL = 3;
        /// <summary>
        /// Unit vectors clockwise from straight up in screen space, where Y points down: 0 is up, 2
        /// right, 4 down and 6 left. Odd indices are the diagonals, using 0.707 ≈ 1/√2. cannonId
        /// picks the entry, so it must be 0 to 7.
        /// </summary>
        public Vector2[] DIRECTION = { new Vector2(0, -1),
                                       new Vector2(0.707f, -0.707f),
                                       new Vector2(1, 0),
                                       new Vector2(0.707f, 0.707f),
                                       new Vector2(0, 1),
                                       new Vector2(-0.707f, 0.707f),
                                       new Vector2(-1, 0),
                                       new Vector2(-0.707f, -0.707f)
        };

        public Cannon_bullet(Stage stage, Vector2 position, float speed, int cannonId) : base(stage, HP_INVINCIBLE)
        {
            SetSize(new Vector2(16, 16));
            this.position = position;
            sprite = Art.Cannon_bullet;
            // Loops over frames 36 to 39 of the bullet sheet.
            anime = new ReversibleAnimation(sprite, ANIME_INTERVAL, 36, 39);
            EnemyParameter.CannonParameter param = GameParameter.Enemy.cannon;
            AddAI(new AIMoveEightDirection(this, speed, DIRECTION[cannonId]));
            AddAI(new AITouchDamage(this, param.bulletAtk, true));
            AddAI(new AIVanish(this));

            body.LeftTop = new Vector2(-5, -5);
            body.RightBottom = new Vector2(5, 5);
        }
        
        public override void Update()
        {
            base.Update();
            UpdatePosition();
            anime.Update();
            // Checked after the AIs and movement, so the explosion appears where the bullet ended
            // on this same frame.
            if (isExpired)
            {
                stage.AddEffect(new CannonEffect(this.stage, position, CannonEffect.Type.Explosion));
                Sound.CannonHit.Play();
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            anime.Draw(spriteBatch, position);
        }

        public override bool CanBeHurt()
        {
            return false;
        }
    }
}
