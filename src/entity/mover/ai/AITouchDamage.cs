/*
 * Damages the player when the player's body overlaps this mover's body, at most once per
 * DAMAGE_INTERVAL frames. The frame counter starts full, so the first touch hits immediately, and
 * it is reset only after Hurt reports damage. A damage effect appears at the point on this mover's
 * box nearest the player's position. Subclasses can replace the damage call and the eligibility
 * check.
 */
using Microsoft.Xna.Framework;
using SharedProject1.entity.collision;
using SharedProject1.entity.mover.player;
using SharedProject1.game_parameter;

namespace SharedProject1.entity.mover.ai
{
    /**
     * 触れたらダメージを与えるAI。
     */
    class AITouchDamage : AI
    {

        private readonly float atk;
        /// <summary>
        /// Uses the player's invincibility time as the cooldown between hits from one mover.
        /// </summary>
        public static int DAMAGE_INTERVAL = GameParameter.Player.invinsibleTime;

        private float frame = DAMAGE_INTERVAL;
        /// <summary>
        /// When true, the mover expires after its first landed hit.
        /// </summary>
        private bool expireIfHits;

        public AITouchDamage(Mover mover, float atk, bool expireIfHits) : base(mover)
        {
            this.atk = atk;
            this.expireIfHits = expireIfHits;
        }

        public AITouchDamage(Mover mover, float atk) : this(mover, atk, false)
        {

        }

        public override void Update()
        {
            Player player = this.stage.player;
            // Advanced before the check, so after a hit the next one needs DAMAGE_INTERVAL frames
            // of accumulated PlaySpeed.
            frame += PlaySpeed;
            if (CanDamageToPlayer())
            {
                if (HurtPlayer())
                {
                    Vector2 point = ConvexProjection(mover.Body, player.position);
                    this.stage.AddEffect(new effect.stage.DamageEffect(point));
                    frame = 0;

                    if (expireIfHits)
                    {
                        mover.isExpired = true;
                    }
                }
            }
        }

        // 舌攻撃で二回ダメージを与えてしまったバグ対応のためにvirtualをつけた。
        protected virtual bool HurtPlayer()
        {
            return stage.player.Hurt(atk);
        }

        //相手の位置に一番近いレクタングル上の座標を返す。
        private static Vector2 ConvexProjection(Box box, Vector2 pos)
        {
            // Clamps pos into the box axis by axis. For example, with box left 0, right 10, top 0
            // and bottom 20, pos (15, 5) gives (10, 5), and a point inside is returned unchanged.
            if (pos.Y <= box.top)
            {
                if (pos.X <= box.left)
                {
                    return new Vector2(box.left, box.top);
                }
                else if (box.left < pos.X && pos.X < box.right)
                {
                    return new Vector2(pos.X, box.top);
                }
                else if (box.right <= pos.X)
                {
                    return new Vector2(box.right, box.top);
                }
            }
            else if (box.top < pos.Y && pos.Y < box.bottom)
            {
                if (pos.X <= box.left)
                {
                    return new Vector2(box.left, pos.Y);
                }
                else if (box.left < pos.X && pos.X < box.right)
                {
                    return new Vector2(pos.X, pos.Y);
                }
                else if (box.right <= pos.X)
                {
                    return new Vector2(box.right, pos.Y);
                }
            }
            else if (box.bottom <= pos.Y)
            {
                if (pos.X <= box.left)
                {
                    return new Vector2(box.left, box.bottom);
                }
                else if (box.left < pos.X && pos.X < box.right)
                {
                    return new Vector2(pos.X, box.bottom);
                }
                else if (box.right <= pos.X)
                {
                    return new Vector2(box.right, box.bottom);
                }
            }
            // Reached only when a comparison fails for every band, as with a NaN coordinate.
            return Vector2.Zero;
        }

        /**
         * ダメージをくらわせることができる状態かを返す。
         */
        public virtual bool CanDamageToPlayer()
        {
            return Collision.on(this.stage.player.Body, this.mover.Body) && frame >= DAMAGE_INTERVAL;
        }
    }
}
