/*
 * A thrown shuriken that travels at its launch velocity and damages enemies through
 * AIDamageToEnemy. AIFlying moves it each frame. It expires the shuriken when it touches any
 * surface, or when it is farther from the player than one screen width or height measured in
 * screen pixels. Every path that ends the shuriken also clears player.shuriken.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.entity.collision;
using SharedProject1.entity.mover.ai;
using SharedProject1.entity.mover.player;
using SharedProject1.game_parameter;
using SharedProject1.graphics;
using SharedProject1.sound;
using System;

namespace SharedProject1.entity.mover.item
{
    class Shuriken : Weapon
    {
        private Animation anime;
        private Player player;
        private float ATK = GameParameter.Player.shuriken.atk;

        public Shuriken(SharedProject1.stage.Stage stage, Player player, Vector2 position, Vector2 velocity) : base(stage)
        {
            this.player = player;
            SetSize(new Vector2(6, 6));
            sprite = Art.Shuriken;
            // Loops frames 0 to 3 of the shuriken sprite.
            anime = new Animation(sprite, 2, 0, 3);
            this.position = position;
            this.velocity = velocity;
            AddAI(new AIFlying(this, player));
            AddAI(new AIDamageToEnemy(this, ATK, true));
            Sound.Throw.Play();
        }

        public override void Update()
        {
            base.Update();
            anime.Update();

            // Also clears the player's reference when another AI has expired the shuriken.
            if(isExpired)
            {
                player.shuriken = null;
            }
        }

        private class AIFlying : AI
        {
            private Player player;

            public AIFlying(Mover mover, Player player) : base(mover)
            {
                this.player = player;
            }

            public override void Update()
            {
                // The projectile is moved here, inside its AI, rather than in Shuriken.Update.
                mover.UpdatePosition();

                // World distance multiplied by this factor gives screen pixels.
                var sizeMag = Entity.MAGNIFICATION * Entity.SpriteMagnification;

                // Any collision flag from the move counts as a hit: ceiling, either wall, or
                // floor.
                bool hit = mover.hitHead || mover.canLeftWallkick || mover.canRightWallkick || mover.landing;

                // For example, if sizeMag were 4 and ScreenSize.X were 960, the shuriken would
                // expire once it is more than 240 units from the player horizontally.
                bool outOfScreen = Math.Abs((player.position - mover.position).X) * sizeMag > Game1.ScreenSize.X || 
                    Math.Abs((player.position - mover.position).Y) * sizeMag > Game1.ScreenSize.Y;

                if (hit || outOfScreen)
                {
                    mover.isExpired = true;
                    player.shuriken = null;
                }
            }
        }

        public override Box AttackHitBox()
        {
            // Grows the body by 2 units on every side, so the shuriken reaches enemies just
            // outside its body.
            return new Box(Body.LeftTop - new Vector2(2), Body.RightBottom + new Vector2(2));
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            anime.Draw(spriteBatch, position);
        }
    }
}
