/*
 * An invincible saw that crawls along walls through AIMoveAlongWall, starting right or left as
 * movesRightFirst says. It damages on touch with the chainSawFloor parameters. Its spin direction
 * comes from the wall AI each frame, and everything except base.Update pauses while the stage
 * stops time.
 */
using SharedProject1.entity.collision;
using SharedProject1.entity.mover.ai;
using SharedProject1.game_parameter;
using SharedProject1.graphics;
using SharedProject1.stage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace SharedProject1.entity.mover.enemy
{
    internal class ChainSawOnWall : Enemy
    {
        /// <summary>
        /// 4√2 ≈ 5.66 is the half-diagonal of an 8-pixel square, so BODY is about 11.3 pixels
        /// across. ChainSawOnRail reuses this box.
        /// </summary>
        private static readonly float Edge = 4 * (float)Math.Sqrt(2);
        public static readonly Box BODY = new Box(new Vector2(-Edge, -Edge), new Vector2(Edge, Edge));

        private const int ANIME_INTERVAL = 2;
        private readonly ReversibleAnimation anime;

        private readonly EnemyParameter.ChainSawParameter param = GameParameter.Enemy.chainSawFloor;

        private readonly AIMoveAlongWall aiMoveAlongWall;

        public ChainSawOnWall(Stage stage, Vector2 position, bool movesRightFirst)
                : base(stage, HP_INVINCIBLE)
        {
            this.position = position;
            sprite = Art.ChainSaw;
            SetSize(new Vector2(16, 16));
            canHitWall = false;
            body = BODY;
            anime = new ReversibleAnimation(sprite, ANIME_INTERVAL);
            aiMoveAlongWall = new AIMoveAlongWall(this, param.speed, movesRightFirst);
            AddAI(new AITouchDamage(this, param.atk));
            AddAI(aiMoveAlongWall);
        }

        public override void Update()
        {
            base.Update();

            if (stage.StopsTime) return;

            UpdatePosition();
            anime.Update();
            // Spin direction comes from the wall AI's AnimeIsReverse rather than from velocity.
            anime.SetPlayDirection(aiMoveAlongWall.AnimeIsReverse());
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
