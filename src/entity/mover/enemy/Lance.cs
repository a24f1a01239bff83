/*
 * The lancer's weapon: an invincible mover pinned 2 pixels below its Lancer, rotated by angle and
 * drawn from a handle point near one end of the sprite. Hits are tested against the player's body
 * at two points along the shaft, TipPos and RootPos. The lance expires together with its lancer.
 */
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
    internal class Lance : Enemy
    {
        private readonly Lancer lancer;
        public float angle;
        private static readonly int TILE_SIZE = 16;
        private const float HANDLE_POS_RATIO = 0.1f;

        public Lance(Lancer lancer) : base(lancer.stage, HP_INVINCIBLE)
        {
            this.lancer = lancer;
            SetSize(new Vector2(30, 10) * TILE_SIZE);
            canHitWall = false;
            position = lancer.position;
            sprite = Art.Lance;
        }

        public override void Update()
        {
            base.Update();
            position = lancer.position;
            position.Y += 2;
            UpdatePosition();
            if (lancer.isExpired) isExpired = true;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // Rotates about an origin one tenth along the width and at half the image height, so
            // angle 0 points the shaft toward +X. Adding 0.001 before the int cast stops a
            // coordinate a hair below a whole number from dropping a pixel.
            spriteBatch.Draw(
                Art.Lance.Image,
                new Rectangle(new Point((int)(position.X + 0.001f), (int)(position.Y + 0.001f)), new Point(Art.Lance.ChipWidth, Art.Lance.ChipHeight / 2)),
                null,
                Color.White,
                angle,
                new Vector2(Art.Lance.ChipWidth * HANDLE_POS_RATIO, Art.Lance.ChipHeight / 2),
                SpriteEffects.None,
                0
                );

        }

        public Vector2 TipPos()
        {
            // The tip point lies 90% of the sprite width along the angle. With a 30-pixel-wide
            // chip at angle 0, that is 27 pixels to the right of position.
            float len = Art.Lance.ChipWidth * 0.9f;
            return position + len * new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle)); 
        }

        public Vector2 RootPos()
        {
            // The root point lies 7/15 ≈ 47% of the width out, so the 30-pixel example gives 14
            // pixels.
            float len = Art.Lance.ChipWidth * (15.0f- 8.0f) / 15.0f;
            return position + len * new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }

        public bool HitsPlayer()
        {
            return Collision.on(RootPos(), lancer.stage.player.Body)
                || Collision.on(TipPos(), lancer.stage.player.Body)
                ;
        }

        public override bool CanBeHurt()
        {
            return false;
        }
    }
}
