/*
 * A fixed, invincible turret that ignores walls and leaves all firing to AICannon. It is drawn as
 * a single frame of the Cannon sheet chosen by gid. The shorter constructor fills interval, range
 * and bullet speed from GameParameter.Enemy.cannon, and the longer one lets a caller pass its own
 * values.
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

namespace SharedProject1.entity.mover.enemy
{
    internal class Cannon : Enemy
    {
        public readonly int cannonDirId;

        /// <summary>
        /// Frame index of the Cannon sheet that is drawn every frame; the cannon has no animation.
        /// </summary>
        private readonly int gid;

        public Cannon(Stage stage, Vector2 position, int cannonDirId, int gid, float interval, float range, float bulletSpeed)
                : base(stage, GameParameter.Enemy.cannon.maxHp)
        {
            SetSize(new Vector2(16, 16));
            this.position = position;
            this.cannonDirId = cannonDirId;
            this.gid = gid;
            canHitWall = false;
            sprite = Art.Cannon;
            AddAI(new AICannon(this, interval, range, bulletSpeed));
            body.LeftTop = new Vector2(-5, -7);
            body.RightBottom = new Vector2(5, 9);
        }

        public Cannon(Stage stage, Vector2 position, int cannonDirId, int gid)
                : this(stage, position, cannonDirId, gid, 
                      GameParameter.Enemy.cannon.repeatFrame,
                      GameParameter.Enemy.cannon.range,
                      GameParameter.Enemy.cannon.bulletSpeed)
        {
        }

        /// <summary>
        /// Only the AIs and movement run here; there is no animation to advance.
        /// </summary>
        public override void Update()
        {
            base.Update();
            UpdatePosition();
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            sprite.Draw(spriteBatch, position, gid);
        }

        public override bool CanBeHurt()
        {
            return false;
        }
    }
}
