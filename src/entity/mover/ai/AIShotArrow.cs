/*
 * Runs an archer enemy as a timed state machine. It walks back and forth, and when the player is
 * within AIMING_RANGE_X horizontally it aims, shoots an arrow, pauses and walks again. If the
 * player is out of range when a timer ends, it waits. The frame counter advances by PlaySpeed and
 * is reset on each state change. States compare its truncated value against times read from the
 * archer parameters. Being airborne for three updates forces the IN_AIR state. Death plays its
 * animation for DEATH_TIME frames, then expires the archer and drops its item. Aim computes a
 * ballistic launch velocity into archer.Aim, and Shot recomputes it and spawns the arrow.
 */
using Microsoft.Xna.Framework;
using SharedProject1.entity.mover.enemy;
using SharedProject1.entity.mover.player;
using SharedProject1.game_parameter;
using SharedProject1.sound;
using System;

namespace SharedProject1.entity.mover.ai
{
    /**
     * 矢を撃つ敵の挙動を制御するAI。
     */
    class AIShotArrow : AI
    {

        private static readonly int DEATH_TIME = 42;

        private enum State
        {
            IN_AIR, WAITING, AFTER_SHOT, WALKING, AIMING, DEATH
        }

        /// <summary>
        /// Walking direction, +1 or -1, flipped at ledges and walls.
        /// </summary>
        private int dir = 1;
        private State state = State.WALKING;

        private readonly int WALKING_TIME;
        private readonly int AIMING_TIME;
        private readonly int AFTER_SHOT_TIME;

        private readonly float AIMING_RANGE_X;
        private readonly float MAX_ARROW_VX;
        private readonly float MAX_ARROW_VY;
        private float gravity;

        /// <summary>
        /// Starts at WALKING_TIME, so the first WALKING update already reaches its timer and tries
        /// to aim at once.
        /// </summary>
        private float frame;
        /// <summary>
        /// Divisor for the random spread on the fallback shot. Rand ranges over 0 to 512, and 256
        /// is subtracted from it, so the spread term stays within about dx/1024.
        /// </summary>
        private const float diffusion = 1 << 18;
        private float dx, dy;
        private readonly Archer archer;
        private float Rand;
        /// <summary>
        /// Counts updates spent off the ground. It is reset only when the IN_AIR state sees a
        /// landing.
        /// </summary>
        private float inAirFrame;

        public AIShotArrow(Archer archer) : base(archer)
        {
            EnemyParameter.ArcherParameter param = GameParameter.Enemy.archer;

            WALKING_TIME = param.walkingTime;
            AIMING_TIME = param.aimingTime;
            AFTER_SHOT_TIME = param.afterShotTime;
            AIMING_RANGE_X = param.aimingRangeX;
            MAX_ARROW_VX = param.maxArrowVX;
            MAX_ARROW_VY = param.maxArrowVY;
            frame = WALKING_TIME;
            this.archer = archer;

        }

        /**
         * 常に呼ばれる処理。
         */
        public override void Update()
        {
            Player player = this.stage.player;
            // The state check makes the death setup run once. Afterward the DEATH case only counts
            // frames.
            if (archer.IsDead() && state != State.DEATH)
            {
                state = State.DEATH;
                frame = 0;
                archer.velocity.X = archer.landVelocity.X;
                StartDeathAnime();
                this.stage.AddEffect(new effect.stage.DeathBloodEffect(archer));
            }

            gravity = archer.ArrowGravity;
            dx = player.position.X - archer.position.X;
            dy = player.position.Y - archer.position.Y;
            bool inRange = Math.Abs(dx) < AIMING_RANGE_X;
            float prevVelX = archer.velocity.X;
            // Horizontal velocity is reset to the ground's velocity on each update, so states that
            // do not move leave the archer standing still relative to the ground.
            archer.velocity.X = archer.landVelocity.X;

            switch (state)
            {
                case State.WAITING:
                    // プレイヤーが範囲内に入ったら移動開始
                    if (inRange)
                    {
                        state = State.AIMING;
                        StartLowAimingAnime();
                        frame = 0;
                    }
                    break;
                case State.WALKING:
                    // 端にたどり着いたら折り返す
                    if ((!archer.landing) || archer.canLeftWallkick || archer.canRightWallkick)
                    {
                        dir *= -1;
                        if (!(archer.landing))
                        {
                            // When the ground has been lost, the archer is also pushed back by
                            // twice this and last update's step so it returns onto the ledge.
                            archer.position.X -= 2 * (prevVelX + archer.landVelocity.X);
                        }
                    }
                    archer.velocity.X += 0.5f * dir;

                    // 一定時間ごとにプレイヤーを狙おうとする
                    if ((int)(frame) >= WALKING_TIME)
                    {
                        if (!inRange)
                        {
                            state = State.WAITING;
                            StartWaitingAnime();
                            frame = 0;
                        }
                        else
                        {
                            Aim(archer);

                            // A slope |Y|/|X| under 1, that is, below 45 degrees, picks the low
                            // aiming animation. This Aim is used only to pick the animation, and
                            // Shot recomputes it when firing.
                            if (Math.Abs(archer.Aim.Y) / Math.Abs(archer.Aim.X) < 1f)
                            {
                                StartLowAimingAnime();
                            }
                            else
                            {
                                StartHighAimingAnime();
                            }

                            state = State.AIMING;
                            frame = 0;
                        }
                    }
                    break;
                case State.AIMING:
                    // 狙いを定める
                    if ((int)(frame) >= AIMING_TIME)
                    {
                        if (!inRange)
                        {
                            state = State.WAITING;
                            StartWaitingAnime();
                            frame = 0;
                        }
                        else
                        {
                            state = State.AFTER_SHOT;
                            StartAfterShotAnime();
                            // The arrow is fired only if the player is still in range when
                            // AIMING_TIME ends.
                            Shot();
                            frame = 0;
                        }
                    }
                    break;
                case State.AFTER_SHOT:
                    // 一定時間たったら歩く状態に復帰
                    if ((int)(frame) >= AFTER_SHOT_TIME)
                    {
                        state = State.WALKING;
                        StartWalkingAnime();
                        frame = 0;
                    }
                    break;
                case State.IN_AIR:
                    if (archer.landing)
                    {
                        inAirFrame = 0;
                        state = State.WALKING;
                        StartWalkingAnime();
                        frame = 0;
                    }
                    break;
                case State.DEATH:
                    // 死んだ時
                    if (frame >= DEATH_TIME)
                    {
                        // Once DEATH_TIME is reached, the archer is expired and its item is
                        // dropped.
                        archer.isExpired = true;

                        //消した後に固定されたアイテムを落とす処理。
                        new DroppingItem(stage, archer).Do();
                    }

                    break;
            }
            if (!archer.landing)
            {
                inAirFrame++;
            }
            // Applied after the switch, so it overrides any state set this update except DEATH. It
            // keeps restarting IN_AIR until a landing in IN_AIR clears inAirFrame.
            if (state != State.DEATH && inAirFrame >= 3)
            {
                state = State.IN_AIR;
                StartInAirAnime();
                frame = 0;
            }
            frame += PlaySpeed;
        }

        private void Aim(Archer archer)
        {
            // Fixes the horizontal speed at its maximum toward the player. Then vy = dy/t - g*t/2
            // with flight time t = dx/vx makes the arrow pass through the player's position.
            float vx = MAX_ARROW_VX * Math.Sign(dx);
            archer.Aim.X = vx;
            archer.Aim.Y = (vx) * dy / dx - (gravity) * dx / (vx) / 2;
            // Vertical speeds beyond -MAX_ARROW_VY, or above zero, are not used. The shot falls
            // back to the maximum vertical speed, with a horizontal speed derived from dx, dy and
            // gravity and a small random spread.
            if (archer.Aim.Y < -MAX_ARROW_VY || archer.Aim.Y > 0)
            {
                // 撃てないときは最短で届く速度にする
                archer.Aim.Y = -MAX_ARROW_VY;
                float vy = MAX_ARROW_VY;
                Rand = util.MyRandom.Unif(0, 1 << 9);
                archer.Aim.X = dx / (gravity * vy / 2 + (float)Math.Sqrt(vy * vy / (gravity * gravity) + Math.Abs(dy) / gravity)) / 2 + dx * (Rand - (1 << 8)) / diffusion;
            }
        }

        private void Shot()
        {
            Aim(archer);
            Vector2 aim = archer.Aim;
            // The arrow starts at the archer's position with the freshly computed Aim as its
            // velocity.
            Arrow arrow = new Arrow(stage, archer.position, aim); //敵の真ん中から発射
            archer.AddEntity(arrow);
            Sound.ShotArrow.Play();
        }

        // レンダリングに使用
        public bool LooksRight()
        {
            if (state == State.WALKING)
            {
                // While walking, facing follows dir. In other states it follows the player's side,
                // and dx of 0 counts as facing left.
                return dir > 0;
            }
            else
            {
                return dx > 0;
            }
        }

        //以下アニメーションをちゃちゃっと設定する

        private void StartWaitingAnime()
        {
            archer.ChangeID(0, 0);
            archer.ChangeInterval(8);
        }

        private void StartAfterShotAnime()
        {
            archer.ChangeID(0, 0);
            archer.ChangeInterval(8);
        }

        private void StartInAirAnime()
        {
            archer.ChangeID(0, 0);
            archer.ChangeInterval(8);
        }

        private void StartWalkingAnime()
        {
            archer.ChangeID(0, 3);
            archer.ChangeInterval(8);
        }

        private void StartLowAimingAnime()
        {
            archer.ChangeID(4, 7);
            archer.ChangeInterval(16);
        }

        private void StartHighAimingAnime()
        {
            archer.ChangeID(8, 11);
            archer.ChangeInterval(16);
        }
        private void StartDeathAnime()
        {
            // Frames 12 to 14 play once without looping, so the last frame is held until the
            // archer expires.
            archer.ChangeID(12, 14);
            archer.ChangeInterval(14);
            archer.ChangeLoops(false);
        }
    }
}
