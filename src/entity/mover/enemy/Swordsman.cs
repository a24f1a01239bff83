/*
 * A melee enemy that carries AIMoveWithGravity and AIDeathByPress, holds a short-range weapon box,
 * and picks its sprite animation from its motion. Swordsman hands its SwordsmanAnimation to
 * AISwordsman, which can switch to the prepare, attack and death animations. The animation itself
 * only toggles between standing and walking, based on relative X velocity. Each frame the
 * character runs the base update, moves, then advances the animation and the glow.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.effect;
using SharedProject1.effect.stage;
using SharedProject1.entity.mover.ai;
using SharedProject1.game_parameter;
using SharedProject1.graphics;
using SharedProject1.stage;
using System;


namespace SharedProject1.entity.mover.enemy
{
    class Swordsman : Enemy
    {
        private readonly EnemyParameter.SwordsmanParameter param = GameParameter.Enemy.swordsman;
        /// <summary>
        /// Its box centre and size come from param.hitRegion. It is public so code outside this
        /// class can reach it.
        /// </summary>
        public readonly ShortDistWeapon shortDistWeapon;
        private readonly SwordsmanAnimation anime;
        private readonly CharacterGlowEffect glowEffect;

        public Swordsman(Stage stage, Vector2 position) : base(stage, GameParameter.Enemy.swordsman.maxHp)
        {
            SetSize(new Vector2(16, 16));
            this.position = position;
            sprite = Art.Swordsman;
            anime = new SwordsmanAnimation(this);
            body.LeftTop = new Vector2(-5, -7);
            body.RightBottom = new Vector2(5, 9);

            shortDistWeapon = new ShortDistWeapon(new Vector2(param.hitRegion.centerX, param.hitRegion.centerY),
                new Vector2(param.hitRegion.width, param.hitRegion.height), this);
            AddAI(new AISwordsman(this, anime));
            AddAI(new AIMoveWithGravity(this));
            AddAI(new AIDeathByPress(this));
            glowEffect = new CharacterGlowEffect(this);
        }

        /// <summary>
        /// The animation and glow update after UpdatePosition, so they see this frame's motion.
        /// </summary>
        public override void Update()
        {
            base.Update();
            UpdatePosition();
            anime.Update();
            glowEffect.Update();
        }

        /// <summary>
        /// The glow is drawn first, so the character sprite is drawn over it.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            glowEffect.Draw(spriteBatch);
            anime.Draw(spriteBatch);
        }

        public override bool CanBeHurt()
        {
            return true;
        }
    }

    class SwordsmanAnimation
    {
        /// <summary>
        /// The two origins mirror each other about x 16, to match the horizontal flip used when the
        /// swordsman looks right.
        /// </summary>
        private static readonly Vector2 OriginLookLeft = new Vector2(24, 24);
        private static readonly Vector2 OriginLookRight = new Vector2(8, 24);

        private readonly ReversibleAnimation stopAnime;
        private readonly ReversibleAnimation moveAnime;
        private readonly ReversibleAnimation prepareAnime;
        private readonly ReversibleAnimation attackAnime;
        private readonly ReversibleAnimation deathAnime;
        private ReversibleAnimation currentAnime;

        private readonly Swordsman swordsman;

        public SwordsmanAnimation(Swordsman swordsman)
        {
            this.swordsman = swordsman;
            stopAnime = new ReversibleAnimation(Art.Swordsman, 1, 0, 0);
            moveAnime = new ReversibleAnimation(Art.Swordsman, 1, 1, 6);
            prepareAnime = new ReversibleAnimation(Art.Swordsman, 3, 7, 15);
            attackAnime = new ReversibleAnimation(Art.Swordsman, 8, 16, 19);
            deathAnime = new ReversibleAnimation(Art.Swordsman, 10, 20, 23);

            // Prepare, attack and death play once instead of looping.
            prepareAnime.Loops = false;
            attackAnime.Loops = false;
            deathAnime.Loops = false;
            
            currentAnime = stopAnime;
        }

        /// <summary>
        /// Relative X speed below 0.01 in size counts as standing still.
        /// </summary>
        private bool Stops()
        {
            return Math.Abs(swordsman.relativeVelocity.X) < 0.01f;
        }

        /// <summary>
        /// Only standing and walking switch on their own; prepare, attack and death stay until a
        /// Change method is called. While walking, the frame interval is 3 divided by the speed,
        /// truncated and raised to at least 1. For example, speed 0.5 gives 6, speed 2 gives 1, and
        /// speed 4 gives 0, which is raised to 1, so faster walking animates faster.
        /// </summary>
        public void Update()
        {
            if (currentAnime == moveAnime)
            {
                currentAnime.Interval = Math.Max(1, (int) (3/Math.Abs(swordsman.relativeVelocity.X)));
                if (Stops())
                {
                    ChangeStopAnime();
                }
            }
            else if (currentAnime == stopAnime && !Stops())
            {
                ChangeMoveAnime();
            }
            currentAnime.Update();
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            var flip = swordsman.looksLeft ? SpriteEffects.None : SpriteEffects.FlipHorizontally;
            var origin = swordsman.looksLeft ? OriginLookLeft : OriginLookRight;
            currentAnime.Draw(spriteBatch, swordsman.position, origin, flip);
        }

        public void ChangeStopAnime()
        {
            ChangeAnimation(stopAnime);
        }

        public void ChangeMoveAnime()
        {
            ChangeAnimation(moveAnime);
        }

        public void ChangePrepareAnime()
        {
            ChangeAnimation(prepareAnime);
        }

        public void ChangeAttackAnime()
        {
            ChangeAnimation(attackAnime);
        }

        public void ChangeDeathAnime()
        {
            ChangeAnimation(deathAnime);
        }

        /// <summary>
        /// An animation is restarted only when it differs from the current one. Calling the same
        /// Change method every frame therefore keeps it playing rather than reinitialising it on
        /// each call.
        /// </summary>
        private void ChangeAnimation(ReversibleAnimation anime)
        {
            if (currentAnime != anime)
            {
                currentAnime = anime;
                currentAnime.InitAnimation();
            }
        }
    }
}
