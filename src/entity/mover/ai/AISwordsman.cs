/*
 * Controls a swordsman enemy with a set of nested State objects. Update advances sameStateFrame,
 * runs the current state, and swaps in whatever state that state returns. Each State constructor
 * resets sameStateFrame and usually sets speedXRatio and the animation, so a transition is just
 * returning a new object. The swordsman idles until the player enters its reaction box. It then
 * keeps a distance, approaches, winds up, rushes once, backs off and returns to keeping distance,
 * and goes airborne whenever it leaves the ground. Chasing works by adding acceleration toward a
 * target X while clamping velocity around the ground's velocity. Speed, acceleration, keeping
 * distance and keeping time are randomized once per swordsman.
 */
using Microsoft.Xna.Framework;
using SharedProject1.entity.collision;
using SharedProject1.entity.mover.enemy;
using SharedProject1.entity.mover.player;
using SharedProject1.game_parameter;
using SharedProject1.sound;
using SharedProject1.stage_event;
using SharedProject1.util;
using SharedProject1.effect.stage;
using System;

namespace SharedProject1.entity.mover.ai {
    /**
     * 剣士の思考ルーチン。
     */
    class AISwordsman : AI
    {

        private readonly Swordsman swordsman;
        private readonly SwordsmanAnimation anime;

        private State state;
        /// <summary>
        /// Time spent in the current state, advanced by PlaySpeed. It is zeroed by every State
        /// constructor.
        /// </summary>
        private float sameStateFrame;

        /// <summary>
        /// Scales speed and acceleration in ChasePlayer. Each state sets its own value, and 0 stops
        /// facing changes.
        /// </summary>
        private float speedXRatio;

        /// <summary>
        /// The Iv fields hold this swordsman's own randomized values, fixed at construction.
        /// </summary>
        private readonly float maxSpeedXIv;     // 各固体の移動速度のばらつきを格納。
        private readonly float accelerationXIv;
        private readonly float keepingXDistanceIv;
        private readonly float keepingDistanceTimeIv;


        /**
         * 剣士の思考ルーチン。
         * 
         * @param swordsman
         * @param anime
         */
        public AISwordsman(Swordsman swordsman, SwordsmanAnimation anime) : base(swordsman)
        {
            EnemyParameter.SwordsmanParameter status = GameParameter.Enemy.swordsman;
            this.swordsman = swordsman;
            this.anime = anime;
            sameStateFrame = 0;
            state = new StateNoReaction(this);
            speedXRatio = 1;

            // One random value shifts both maximum speed and acceleration, so a faster swordsman
            // also accelerates harder. A second value shifts keeping distance and keeping time
            // together.
            float speedRand = MyRandom.Unif(-1, 1);
            this.maxSpeedXIv = status.maxSpeedX + speedRand * status.maxSpeedXBias;
            this.accelerationXIv = status.accelerationX + speedRand * status.accelerationXBias;
            float distanceRand = MyRandom.Unif(-1, 1);
            this.keepingXDistanceIv = status.keepingXDistance + distanceRand * status.keepingXDistanceBias;
            // The time bias product is truncated to an int before it is added.
            this.keepingDistanceTimeIv = status.keepingDistanceTime + (int)(distanceRand * status.keepingDistanceTimeBias);
        }


        /**
         * 常に呼ばれる。
         */
        public override void Update()
        {
            // 死亡ルーチン
            if (swordsman.IsDead() && !(state is StateDeath))
            {
                // Death replaces any state once HP runs out, and the type check keeps it from
                // being restarted.
                state = new StateDeath(this);
            }

            sameStateFrame += PlaySpeed;

            State newState = state.Update();
            if (state != newState)
            { // チェンジをするなら
                this.state = newState;
            }

            // 滑り落ちてる間はその場で止まる
            if (StopsNearly())
            {
                swordsman.velocity.X = swordsman.landVelocity.X;
            }
        }

        private bool StopsNearly()
        {
            return Math.Abs(swordsman.relativeVelocity.X) < 0.05f;
        }

        /**
         * 各状態を表す抽象クラス。
         */
        private abstract class State
        {

            protected readonly AISwordsman ai;
            protected readonly Swordsman swordsman;
            /// <summary>
            /// All states read the same shared swordsman parameter object.
            /// </summary>
            protected readonly EnemyParameter.SwordsmanParameter param = GameParameter.Enemy.swordsman;

            public State(AISwordsman ai)
            {
                this.ai = ai;
                this.swordsman = ai.swordsman;
                ai.sameStateFrame = 0;
            }

            /**
             * Stateの更新とともに、移動更新を行う。
             * @return 状態が切り替わる場合はその状態を発行する。
             */
            public abstract State Update();

            /**
             * プレイヤーが自分を検視可能な範囲にいればtrue
             */
            protected bool ReactsPlayer()
            {

                Vector2 playerDiff = this.ai.stage.player.Body.Center - swordsman.Body.Center;

                // A box test on body centers: the player must be within reactionXRange and
                // reactionYRange on both axes.
                return Math.Abs(playerDiff.X) < param.reactionXRange && Math.Abs(playerDiff.Y) < param.reactionYRange;
            }

            /**
             * プレイヤーが攻撃開始感知領域にいるか
             */
            protected bool PlayerIsWithinStartAttackRegion()
            {
                Box startAttackRegion = CalcRegion(param.startAttackRegion.centerX, param.startAttackRegion.centerY,
                  param.startAttackRegion.width, param.startAttackRegion.height);

                return Collision.on(this.ai.stage.player.Body, startAttackRegion);
            }

            /**
             * 領域を計算
             */
            protected Box CalcRegion(float centerX, float centerY, float width, float height)
            {
                // The region's X offset is mirrored by facing. For example, centerX 20 puts the
                // region 20 units in front, to the left when looksLeft is set.
                int dir = swordsman.looksLeft ? -1 : 1;
                Vector2 center = swordsman.Body.Center;
                center.Y += centerY;
                center.X += dir * centerX;

                Vector2 size = new Vector2(width, height);

                Vector2 topLeft = center - size / 2;
                Vector2 bottomRight = center + size / 2;
                return new Box(topLeft, bottomRight);
            }

            /**
             * プレイヤーを追いかける処理。
             */
            protected void ChasePlayer(float dist)
            {
                Player player = this.ai.stage.player;
                // The target is on the swordsman's own side of the player, at half of both body
                // widths plus dist. For example, with the player at 100, the swordsman at 150,
                // widths 16 and 20 and dist 30, the target is 100 + 8 + 10 + 30 = 148.
                int side = player.position.X <= swordsman.position.X ? 1 : -1;
                float targetX = player.position.X + side * (player.Body.Width / 2f + //
                  this.swordsman.Body.Width / 2f + dist);

                // 加速
                this.swordsman.acceleration.X += CalcAccelerationXForTarget(targetX);

                // 向きかえ
                this.swordsman.maximumVelocity.X = ai.maxSpeedXIv * ai.speedXRatio + //
                  this.swordsman.landVelocity.X;
                this.swordsman.minimumVelocity.X = -ai.maxSpeedXIv * ai.speedXRatio + //
                  this.swordsman.landVelocity.X;

                float THRESHOLD = 0.3f;

                // When the swordsman is not moving relative to the ground or is touching a wall,
                // it turns to face the player directly. Otherwise it faces its direction of travel
                // once that speed exceeds 0.3, and between those speeds its facing is left
                // unchanged.
                bool exceptional = this.swordsman.relativeVelocity.X == 0 || //
                  this.swordsman.canLeftWallkick || this.swordsman.canRightWallkick;

                if (this.ai.speedXRatio != 0)
                {
                    if (exceptional)
                    {
                        this.swordsman.looksLeft = player.position.X - swordsman.position.X < 0;
                    }
                    else if (this.swordsman.relativeVelocity.X > THRESHOLD)
                    { // into AIMoveLeftright
                        this.swordsman.looksLeft = false;
                    }
                    else if (this.swordsman.relativeVelocity.X < -THRESHOLD)
                    {
                        this.swordsman.looksLeft = true;
                    }
                }
            }

            /**
             * 目標に対する加速を算出する。
             * 
             * @param targetX 目標のX座標。
             */
            private float CalcAccelerationXForTarget(float targetX)
            {
                // Truncated number of updates needed to stop at the current acceleration.
                // absoluteDistance is the distance covered while braking.
                int decelerationTime = (int)(Math.Abs(swordsman.velocity.X) //
                  / (ai.accelerationXIv * ai.speedXRatio));
                float absoluteDistance = Math.Abs(swordsman.velocity.X) * decelerationTime - //
                  0.5f * (ai.accelerationXIv * ai.speedXRatio) * decelerationTime * //
                  (decelerationTime - PlaySpeed);

                float distance = targetX - swordsman.position.X;
                int direction = Math.Sign(distance);

                // If the target is closer than the braking distance, the direction is reversed so
                // the swordsman starts slowing down. For example, with speed 2, acceleration 0.5
                // and PlaySpeed 1, the stop time is 4 and the braking distance is 8 - 3 = 5. A
                // target 4 away therefore gets -0.5.
                if (Math.Abs(distance) < absoluteDistance)
                {
                    direction *= -1;
                }

                float epsilon = 0.00001f;
                float calcTime;
                // When the target is within one step of travel, the returned acceleration is
                // exactly what lands on it in one step, (distance - v*dt)/dt². For example, with
                // distance 1.5 and speed 2 this is -0.5.
                if (Math.Abs(distance) < Math.Abs(swordsman.velocity.X * PlaySpeed))
                {
                    // A PlaySpeed of 0 is replaced by epsilon so the divisions stay finite.
                    calcTime = PlaySpeed == 0 ? epsilon : PlaySpeed;
                    return (distance - swordsman.velocity.X * calcTime) / (calcTime * calcTime);
                }

                calcTime = PlaySpeed == 0 ? epsilon : PlaySpeed;
                return direction * this.ai.accelerationXIv * this.ai.speedXRatio / calcTime;
            }

        }

        /**
         * 空中にいる状態。
         */
        private class StateInAir : State
        {
            public StateInAir(AISwordsman ai) : base(ai)
            {
                ai.anime.ChangeMoveAnime();
            }

            public override State Update()
            {
                // Air drag removes 1.5 percent of horizontal velocity on each update.
                float wind = 0.015f * -swordsman.velocity.X;
                swordsman.velocity.X += wind;

                if (this.ai.swordsman.landing)
                {
                    return new StateNoReaction(this.ai);
                }

                return this;
            }
        }

        /**
         * プレイヤーを追わない歩行状態。
         */
        private class StateNoReaction : State
        {

            public StateNoReaction(AISwordsman ai) : base(ai)
            {
                ai.speedXRatio = param.noReactionSpeedXRatio;
                ai.anime.ChangeMoveAnime();
            }

            public override State Update()
            {
                // Without chasing, this bleeds off 5 percent of the speed relative to the ground
                // on each update.
                this.swordsman.velocity.X -= 0.05f * this.swordsman.relativeVelocity.X;

                if (!this.swordsman.landing)
                {
                    return new StateInAir(this.ai);
                }

                if (this.ReactsPlayer())
                {
                    return new StateKeepingDistance(this.ai);
                }

                return this;
            }
        }

        /**
         * プレイヤーと距離おいてる状態。
         */
        private class StateKeepingDistance : State
        {

            /// <summary>
            /// Counts only while the player is inside the counting box. It is zeroed whenever the
            /// player leaves it, so the presence must be continuous to reach keepingDistanceTimeIv.
            /// </summary>
            private float keepingTimeFrame;

            /**
             * プレイヤーと距離おき始めるとき。
             * 
             * @param ai
             */
            public StateKeepingDistance(AISwordsman ai) : base(ai)
            {
                keepingTimeFrame = 0;
                ai.speedXRatio = 1f;
                ai.anime.ChangeMoveAnime();
            }

            public override State Update()
            {

                ChasePlayer(this.ai.keepingXDistanceIv);

                if (CountsKeepingTime())
                {
                    keepingTimeFrame += PlaySpeed;
                }
                else
                {
                    keepingTimeFrame = 0;
                }

                // ジャンプしたとき
                if (!swordsman.landing)
                {
                    return new StateInAir(this.ai);
                }
                else if (!this.ReactsPlayer())
                {
                    return new StateNoReaction(this.ai);
                }
                else if (this.PlayerIsWithinStartAttackRegion())
                {
                    return new StateBeforeAttack(this.ai);
                }
                else if (keepingTimeFrame >= this.ai.keepingDistanceTimeIv)
                {
                    return new StateApproaching(this.ai);
                }
                else
                {
                    return this;
                }
            }

            // 距離おいているときの時間は、一定範囲内にプレイヤーがいるときだけカウント。
            private bool CountsKeepingTime()
            {
                Vector2 playerDiff = this.ai.stage.player.Body.Center - swordsman.Body.Center;

                return Math.Abs(playerDiff.X) < param.keepingTimeCountXRange && Math.Abs(playerDiff.Y) < param.keepingTimeCountYRange;
            }
        }

        /**
         * プレイヤーに近づいてる状態。
         */
        private class StateApproaching : State
        {
            /**
             * 近づいてる状態。
             * 
             * @param ai
             */
            public StateApproaching(AISwordsman ai) : base(ai)
            {
                ai.speedXRatio = 1f;
                ai.anime.ChangeMoveAnime();
            }

            public override State Update()
            {

                // A distance of 0 brings the swordsman up to body contact with the player's side.
                ChasePlayer(0);

                if (!swordsman.landing)
                {
                    return new StateInAir(this.ai);
                }

                else if (!this.ReactsPlayer())
                {
                    return new StateNoReaction(this.ai);

                }
                else if (this.PlayerIsWithinStartAttackRegion())
                {
                    return new StateBeforeAttack(this.ai);

                }
                else
                {
                    return this;
                }
            }
        }

        /**
         * プレイヤーに近づいた時に攻撃する準備をする状態。
         */
        private class StateBeforeAttack : State
        {

            private readonly float beforeAttackTime;

            /**
             * プレイヤーに近づいた時に攻撃する準備をする状態。
             * 
             * @param ai
             */
            public StateBeforeAttack(AISwordsman ai) : base(ai)
            {
                ai.speedXRatio = param.beforeAttackSpeedXRatio;
                ai.anime.ChangePrepareAnime();

                // A shortened wind-up of three quarters of the time is used when the player is
                // headed for the swordsman. For example, 40 frames become 30.
                if (PlayerMovesBack())
                {
                    beforeAttackTime = param.beforeAttackTime * 3 / 4;
                }
                else
                {
                    beforeAttackTime = param.beforeAttackTime;
                }
            }

            // 後退している場合
            private bool PlayerMovesBack()
            {
                Player player = this.ai.stage.player;
                float beginningPos = player.position.X;
                // Predicts the player's X after beforeAttackTime at its current velocity. The test
                // asks whether the swordsman lies between now and that point, in either direction.
                float middlePos = player.position.X + player.velocity.X * param.beforeAttackTime;
                float endPos = swordsman.position.X;

                return endPos.IsBetween(beginningPos, middlePos) || //
                  endPos.IsBetween(middlePos, beginningPos);
            }

            public override State Update()
            {

                ChasePlayer(0);

                if (!swordsman.landing)
                {
                    return new StateInAir(this.ai);
                }

                else if (this.ai.sameStateFrame >= beforeAttackTime)
                {
                    return new StateAttacking(this.ai);
                }
                else
                {
                    return this;
                }
            }
        }

        /**
         * 攻撃中の状態。
         */
        private class StateAttacking : State
        {

            private bool alreadlyDamages;

            /**
             * 攻撃状態の状態。
             * 
             * @param ai
             */
            public StateAttacking(AISwordsman ai) : base(ai)
            {
                ai.speedXRatio = 1;
                Player player = ai.stage.player;
                // Facing is fixed toward the player at the start of the rush and is not updated
                // later, because Move does not call ChasePlayer.
                swordsman.looksLeft = player.position.X - swordsman.position.X < 0;

                int rushDir = swordsman.looksLeft ? -1 : 1;

                // The velocity range only allows motion from ground speed up to the rush speed in
                // the facing direction, so the rush cannot reverse.
                if (swordsman.looksLeft)
                {
                    swordsman.maximumVelocity.X = swordsman.landVelocity.X;
                    swordsman.minimumVelocity.X = -param.attackingRushInitSpeed + swordsman.landVelocity.X;
                }
                else
                {
                    swordsman.maximumVelocity.X = param.attackingRushInitSpeed + swordsman.landVelocity.X;
                    swordsman.minimumVelocity.X = swordsman.landVelocity.X;
                }

                swordsman.velocity.X += param.attackingRushInitSpeed * rushDir;
                ai.anime.ChangeAttackAnime();
                Sound.Sword.Play();
            }

            public override State Update()
            {

                Move();

                Player player = this.ai.stage.player;
                // alreadlyDamages limits each attack to one landed hit. A hit is counted only when
                // Hurt returns true, so a refused hit can still be tried on later updates.
                if (!alreadlyDamages && swordsman.shortDistWeapon.Hits(player) && //
                  player.Hurt(param.atk))
                {
                    // The effect is placed three quarters of the way from the swordsman to the
                    // player.
                    Vector2 hitPos = (swordsman.position + player.position * 3) / 4;
                    ai.stage.AddEffect(new DamageEffect(hitPos));

                    ai.stage.StartAfterDamageSlow();

                    alreadlyDamages = true;
                }

                if (this.ai.sameStateFrame >= param.attackingTime)
                {
                    return new StateAfterAttack(this.ai);
                }
                else
                {
                    return this;
                }
            }

            // 攻撃でつっこむ際の処理。
            private void Move()
            {
                // Only the last attackingRushDecelerationTime frames of the attack slow the rush
                // down.
                if (ai.sameStateFrame >= param.attackingTime - param.attackingRushDecelerationTime)
                {
                    int dir = swordsman.looksLeft ? -1 : 1;
                    float epsilon = 0.001f;
                    // Spreads the rush speed, minus epsilon, over decelerationTime+1 equal steps.
                    // For example, a rush of 6 with 5 steps gives about -1 per update.
                    swordsman.acceleration.X += -dir * (param.attackingRushInitSpeed - epsilon) / (param.attackingRushDecelerationTime + 1);

                }
            }
        }

        /**
         * プレイヤーを攻撃し終えた状態。
         */
        private class StateAfterAttack : State
        {

            /**
             * プレイヤーを攻撃し終えた状態。
             * 
             * @param ai
             */
            public StateAfterAttack(AISwordsman ai) : base(ai)
            {
                // This state has no ReactsPlayer check, so it always lasts afterAttackTime unless
                // the swordsman leaves the ground.
                ai.speedXRatio = param.afterAttackSpeedXRatio;
                ai.anime.ChangeMoveAnime();
            }

            public override State Update()
            {
                ChasePlayer(this.ai.keepingXDistanceIv);

                if (!this.swordsman.landing)
                {
                    return new StateInAir(this.ai);

                }
                else if (this.ai.sameStateFrame >= param.afterAttackTime)
                {
                    return new StateGoingBack(this.ai);

                }
                else
                {
                    return this;
                }
            }
        }

        /**
         * 攻撃態勢が終わり、距離をつめ直す状態。
         */
        private class StateGoingBack : State
        {

            /**
             * 攻撃態勢が終わり、距離をつめ直す状態。
             * 
             * @param ai
             */
            public StateGoingBack(AISwordsman ai) : base(ai)
            {
                ai.speedXRatio = 1;
                ai.anime.ChangeMoveAnime();
            }

            public override State Update()
            {
                // Moves back out to the keeping distance at full speed before normal
                // keeping-distance behavior resumes.
                ChasePlayer(this.ai.keepingXDistanceIv);

                if (!swordsman.landing)
                {
                    return new StateInAir(this.ai);

                }
                else if (!this.ReactsPlayer())
                {
                    return new StateNoReaction(this.ai);

                }
                else if (this.ai.sameStateFrame >= param.goingBackTime)
                {
                    return new StateKeepingDistance(this.ai);

                }
                else
                {
                    return this;
                }
            }
        }

        /**
         * 死亡する状態。
         */
        private class StateDeath : State
        {

            private static readonly int TIME_LEN = 42;

            /**
             * 死亡する状態。
             * 
             * @param ai
             */
            public StateDeath(AISwordsman ai) : base(ai)
            {
                // ベロシティがゼロになっていない場合ゼロにする。
                swordsman.velocity.X = swordsman.landVelocity.X;

                ai.stage.AddEffect(new DeathBloodEffect(swordsman));

                ai.anime.ChangeDeathAnime();
            }

            public override State Update()
            {
                // After TIME_LEN frames, the swordsman is expired and its item is dropped. The
                // state never changes after death.
                if (this.ai.sameStateFrame >= TIME_LEN)
                {
                    swordsman.isExpired = true;
                    //消した後に固定されたアイテムを落とす処理。
                    new DroppingItem(ai.stage, swordsman).Do();
                }

                return this;
            }

        }
    }
}
