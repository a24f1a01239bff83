/*
 * An invincible saw enemy that rides a Rail through AIMoveOnRail, ignores walls and damages on
 * touch with the chainSawRail parameters. It shares its hit box with ChainSawOnWall, and its
 * animation runs faster on faster rails.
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
    // 鋸ドロレオン
    internal class ChainSawOnRail : Enemy
    {
        private static readonly Box BODY = ChainSawOnWall.BODY;
        private readonly ReversibleAnimation anime;

        public ChainSawOnRail(Stage stage, Rail rail)
                : base(stage, HP_INVINCIBLE)
        {
            sprite = Art.ChainSawOnRail;
            SetSize(new Vector2(16, 16));
            body = BODY;
            canHitWall = false;
            // The animation interval falls as rail speed rises and is clamped to at least 1. Speed
            // 0.5 gives 6, speed 1.5 gives 2, and speed 4 gives (int)0.75 = 0, which is raised to
            // 1.
            int anime_interval = Math.Max((int)(3.0f / rail.speed), 1);
            anime = new ReversibleAnimation(sprite, anime_interval);
            EnemyParameter.ChainSawParameter param = GameParameter.Enemy.chainSawRail;
            AddAI(new AITouchDamage(this, param.atk));
            AddAI(new AIMoveOnRail(this, rail));
        }

        public override void Update()
        {
            base.Update();
            // While time is stopped, base.Update still runs, but the saw neither animates nor
            // changes its spin direction.
            if (stage.StopsTime) return;
            anime.Update();
            anime.SetPlayDirection(velocity.X < 0);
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
