/*
 * Base for moving, damageable entities. Update clears acceleration and lets each running AI add to
 * it. UpdatePosition then adds acceleration to velocity, clamps each axis to the velocity limits
 * and moves the position, with both steps scaled by PlaySpeed. Heal and Hurt keep hp between 0 and
 * maxHp, and IsPressed reads the public contact flags.
 */
using SharedProject1.entity.collision;
using SharedProject1.entity.mover.ai;
using SharedProject1.game_parameter;
using SharedProject1.graphics;
using SharedProject1.sound;
using SharedProject1.stage;
using SharedProject1.util;
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SharedProject1.entity
{
    abstract class Mover : Entity
    {
        /// <summary>
        /// Default max HP for movers built without one. Hurt still lowers it like any other value.
        /// </summary>
        public const float HP_INVINCIBLE = 999999;

        public Vector2 velocity;
        public Vector2 acceleration;
        public Vector2 landVelocity;
        public readonly float GRAVITY = GameParameter.General.normalGravity;
        public Vector2 maximumVelocity = new Vector2(16, 16);
        public Vector2 minimumVelocity = new Vector2(-16, -16);
        public bool canHitWall = true;

        public bool canLeftWallkick; //左の壁にへばりつける
        public bool canRightWallkick; //右の壁にへばりつける
        public bool landing;    //着地しているか
        public bool hitHead; //頭上を覆われているか
        public bool hitLadder;
        public bool hitGoal;

        public bool looksLeft; //左を向いているか

        private readonly List<AI> aiList = new List<AI>();

        public readonly float maxHp;
        public float hp;

        public bool IsInvinsible;

        public Mover(Stage stage, float maxHp)
            : base(stage)
        {
            velocity = new Vector2();
            acceleration = new Vector2();
            this.maxHp = maxHp;
            this.hp = this.maxHp;
        }

        public Mover(Stage stage)
            : this(stage, HP_INVINCIBLE) { }

        public void AddAI(AI ai)
        {
            aiList.Add(ai);
        }

        public override void Update()
        {
            // Acceleration is rebuilt from zero every frame, so UpdatePosition must follow this
            // call to apply what the AIs added.
            acceleration = Vector2.Zero;
            foreach (AI ai in aiList)
            {
                ai.ManageRunning();
                if (ai.IsRunning())
                {
                    ai.Update();//速度計算（正規化自体は後でする）
                }
            }
        }

        public void UpdatePosition()
        {
            //速度を足し合わせる
            velocity += PlaySpeed * acceleration;

            //最大速度以上でなくなるように
            if (velocity.X < minimumVelocity.X)
            {
                velocity.X = minimumVelocity.X;
            }
            if (velocity.X > maximumVelocity.X)
            {
                velocity.X = maximumVelocity.X;
            }
            if (velocity.Y < minimumVelocity.Y)
            {
                velocity.Y = minimumVelocity.Y;
            }
            if (velocity.Y > maximumVelocity.Y)
            {
                velocity.Y = maximumVelocity.Y;
            }

            // Example with the default ±16 limits and PlaySpeed 1: velocity.X of 15 plus
            // acceleration 3 is 18, which is clamped to 16, so X moves by 16.
            position += PlaySpeed * velocity;
        }

        public virtual bool Heal(float value)
        {
            // Healing is refused at full HP or when dead. Otherwise hp is capped, e.g. hp 8, maxHp
            // 10 and value 5 give 10.
            if (hp >= maxHp || IsDead())
            {
                return false;
            }
            hp = Math.Min(hp + value, maxHp);
            return true;
        }

        public virtual bool Hurt(float value)
        {
            // Dead movers and those with IsInvinsible set take nothing and play no sound.
            // Otherwise hp drops, but not below 0.
            if (IsDead() || IsInvinsible)
            {
                return false;
            }
            hp = Math.Max(hp - value, 0);
            Sound.Damage.Play();
            return true;
        }

        public bool IsDead()
        {
            return hp <= 0;
        }

        public bool IsDamaged()
        {
            return hp < maxHp;
        }

        public Vector2 relativeVelocity
        {
            get
            {
                // E.g. moving at 3 on a platform moving at 2 gives 1.
                return velocity - landVelocity;
            }
        }

        public bool IsPressed()
        {
            // True when squeezed: landed while touching a ceiling, or touching walls on both
            // sides.
            return (hitHead && landing) || (canRightWallkick && canLeftWallkick);
        }
    }
}
