/*
 * A spike enemy that can't be hurt and damages on touch. needleId picks the size and hit box from
 * two parallel tables. type picks the damage from the strong or weak parameter set and which half
 * of the sprite frames is drawn.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.entity.collision;
using SharedProject1.entity.mover.ai;
using SharedProject1.game_parameter;
using SharedProject1.graphics;
using SharedProject1.stage;

namespace SharedProject1.entity.mover.enemy
{
    internal class Needle : Enemy
    {
        private readonly EnemyParameter.NeedleParameter paramStrong = GameParameter.Enemy.needleStrong,
            paramWeak = GameParameter.Enemy.needleWeak;

        /// <summary>
        /// Must be 0 to 3, because it indexes SIZE and BODY_LIST directly. Any other value throws
        /// during construction.
        /// </summary>
        private readonly int needleId;
        private readonly Type type;

        public Needle(Stage stage, Vector2 position, int needleId, Type type)
            : base(stage, HP_INVINCIBLE)
        {
            canHitWall = false;
            this.position = position;
            this.needleId = needleId;
            sprite = Art.Needle;
            SetSize(SIZE[needleId]);
            body = BODY_LIST[needleId];

            this.type = type;

            var damage = (type == Type.Strong ? paramStrong.atk : paramWeak.atk);
            AddAI(new AITouchNeedleDamage(this, damage));
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // Strong needles use frames 0 to 3 and weak ones 4 to 7. For example, a weak needle
            // with needleId 2 draws frame 6.
            var number = type == Type.Strong ? needleId : needleId + 4;
            sprite.Draw(spriteBatch, position, number);
        }

        /// <summary>
        /// Each box hugs one edge of the area around position: index 0 lies at the left, 1 at the
        /// top, 2 at the right and 3 at the bottom.
        /// </summary>
        private static readonly Box[] BODY_LIST =
        {
            new Box(new Vector2(-8, -5), new Vector2(-3, 5)),
            new Box(new Vector2(-5, -8), new Vector2(5, -3)),
            new Box(new Vector2(3, -5), new Vector2(8, 5)),
            new Box(new Vector2(-5, 3), new Vector2(5, 8))
        };

        private static readonly Vector2[] SIZE =
        {
            new Vector2(5, 16),
            new Vector2(16, 5),
            new Vector2(5, 16),
            new Vector2(16, 5)
        };

        public override bool CanBeHurt()
        {
            return false;
        }

        public enum Type
        {
            Strong,
            Weak
        }
    }
}
