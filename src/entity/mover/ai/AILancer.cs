/*
 * Runs the lancer enemy as a state machine. On each update the current State's step returns either
 * itself or the next state. Afterwards the lance is placed at the rear hand and aimed at the
 * tip-side hand of the animation. Wait idles until the player comes near, Adjust walks to keep a
 * set horizontal distance and picks a dodge, an upward thrust or a forward thrust, and both attack
 * states run as iterators that advance one step per update through animation phases. Death
 * overrides any state once the lancer is dead, and the lancer is invincible only while dodging.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using SharedProject1.entity.collision;
using SharedProject1.entity.mover.player;
using SharedProject1.entity.mover.enemy;
using SharedProject1.game_parameter;
using SharedProject1.util;
using SharedProject1.sound;
using SharedProject1.stage;
using SharedProject1.effect.stage;

namespace SharedProject1.entity.mover.ai
{
    class AILancer : AI
    {
        /// <summary>
        /// Tuning values come from the shared game parameters and are copied into the readonly
        /// fields below by the constructor.
        /// </summary>
        private readonly EnemyParameter.LancerParameter param = GameParameter.Enemy.lancer;
        private State state;
        private readonly Lancer lancer;
        private readonly float atk;
        private readonly LancerAnimation anime;

        private readonly float DODGE_WIDTH;
        private readonly float DODGE_HEIGHT;

        private readonly float ATTACK_RADIUS;

        private readonly float ADJUST_DISTANCE;
        private readonly float WAKE_UP_DISTANCE;

        private readonly float AIR_RESIST_COE;

        /// <summary>
        /// Tile edge length, used to size the hop at the end of the forward attack.
        /// </summary>
        private static readonly int TILE_SIZE = 16;

        public AILancer(Lancer lancer, LancerAnimation anime, float atk) : base(lancer)
        {
            this.lancer = lancer;
            this.anime = anime;
            // anime must be assigned before this line, because WaitState's constructor calls
            // anime.StopMoving.
            state = new WaitState(this);
            this.atk = atk;

            this.DODGE_WIDTH = param.dodge.rangeWidth;
            this.DODGE_HEIGHT = param.dodge.rangeHeight;
            this.ATTACK_RADIUS = param.attackRadius;
            this.ADJUST_DISTANCE = param.adjust.adjustDist;
            this.WAKE_UP_DISTANCE = param.adjust.wakeUpDist;
            this.AIR_RESIST_COE = param.airResistCoe;
        }

        public override void Update()
        {
            // The death check runs before stepping, so a lancer killed in the middle of an attack
            // drops that attack at once. The type test stops DeathState from being rebuilt every
            // update, which would restart its timer and add another blood effect.
            if (lancer.IsDead() && !( state is DeathState)) {
                state = new DeathState(this);
            }

            // A state returned here has already done its setup (animation start, initial velocity)
            // in its constructor; its first step runs on the next update.
            state = state.step();
            var lance = lancer.lance;
            // The lance is repositioned after the step, so it follows the animation pose chosen by
            // this update's state.
            lance.position = anime.GetNonTipSideHandPos();
            lance.angle = CalcLanceAngle();
            // Invincibility is recomputed every update, so it ends on the first update after
            // DodgeState is left.
            lancer.IsInvinsible = IsInvinsible();
        }

        private bool IsInvinsible()
        {
            return state is DodgeState;
        }


        private bool MeetDodgeCondition()
        {
            Player player = stage.player;
            float dx = Math.Abs(player.position.X - lancer.position.X);
            float dy = Math.Abs(player.position.Y - lancer.position.Y);
            // The dodge zone is a DODGE_WIDTH by DODGE_HEIGHT rectangle centered on the lancer;
            // e.g. a width of 64 means the player must be within 32 horizontally. Dodging only
            // happens while the lancer is on the ground.
            return dx <= DODGE_WIDTH / 2.0f && dy <= DODGE_HEIGHT / 2.0f && lancer.landing;
        }

        private bool AttackPlayer()
        {
            if (lancer.lance.HitsPlayer()) {
                Player player = stage.player;
                bool willBeHurt = player.Hurt(atk);
                if (willBeHurt) {
                    // A weighted average that puts the effect three quarters of the way from the
                    // lance root toward the player.
                    Vector2 effectPos = (lancer.lance.RootPos() + player.position * 3.0f) / 4.0f;
                    stage.AddEffect(new DamageEffect(effectPos));
                    stage.StartAfterDamageSlow();
                }
                // The result reports whether damage actually landed, and the attack states use it
                // to stop further hits in the same attack.
                return willBeHurt;
            } else {
                return false;
            }
        }

        private float CalcLanceAngle()
        {
            Vector2 tip = anime.GetTipSideHandPos();
            Vector2 root = anime.GetNonTipSideHandPos();
            Vector2 relPos = tip - root;
            // Atan2 gives the lance angle in radians from the +X axis, pointing from the rear hand
            // toward the tip-side hand.
            return (float)Math.Atan2(relPos.Y, relPos.X);
        }

        private static Vector2 FuturePlayerPos(Player currentPlayer, float time)
        {
            Vector2 pPos = currentPlayer.position;
            Vector2 pV = currentPlayer.velocity;
            float g = GameParameter.General.normalGravity;
            // Predicts the position under constant acceleration, p + v t + g t²/2, with normal
            // gravity on Y only; walls and player input are ignored. E.g. velocity Y -4, g 0.5 and
            // t 10 give -40 + 25, so the player is predicted 15 above where they are now.
            return pPos + pV * time + 0.5f * new Vector2(0.0f, g) * time * time;
        }

        private bool MayHitAttackUp()
        {
            Player player = stage.player;
            // Samples the predicted player 10, 15, 20 and 25 frames ahead. An upward thrust is
            // chosen if any sample lies less than 10 away horizontally and between 16 and 64 above
            // the lancer.
            foreach (int time in new int[] { 10, 15, 20, 25 }) {
                Vector2 relPos = FuturePlayerPos(player, time) - lancer.position;
                if (Math.Abs(relPos.X) < 10.0f && relPos.Y.IsBetween(-64.0f, -16.0f)) {
                    return true;
                }
            }
            return false;
        }


        abstract class State
        {
            /// <summary>
            /// Each state keeps its owning AI so it can reach the lancer, the animation, the stage
            /// and the shared helper methods.
            /// </summary>
            public AILancer ai;

            /// <summary>
            /// ステップ処理をします。
            /// </summary>
            /// <returns>遷移させるならそこに、遷移させないならthisを返す。</returns>
            public abstract State step();

            public State(AILancer ai)
            {
                this.ai = ai;
            }
        }

        class WaitState : State
        {
            public WaitState(AILancer ai) : base(ai)
            {
                ai.anime.StopMoving();
            }

            public override State step()
            {
                Player player = ai.stage.player;
                Lancer lancer = ai.lancer;

                // While airborne, horizontal speed decays by AIR_RESIST_COE per unit of play
                // speed, and waking up waits until landing; e.g. a coefficient of 0.1 at play
                // speed 1 turns 5 into 4.5. On the ground, horizontal velocity is replaced by
                // landVelocity.X.
                if (!lancer.landing) {
                    lancer.velocity.X += -ai.AIR_RESIST_COE * lancer.velocity.X * PlaySpeed;
                    return this;
                } else {
                    lancer.velocity.X = lancer.landVelocity.X;
                }

                float distanceSquared = Vector2.DistanceSquared(player.position, lancer.position);
                // Waking uses the full 2D distance, but AdjustState goes back to waiting based on
                // horizontal distance alone.
                if (distanceSquared < ai.WAKE_UP_DISTANCE * ai.WAKE_UP_DISTANCE) {
                    return new AdjustState(ai);
                }

                return this;
            }
        }


        class AdjustState : State
        {
            private readonly float SPEED_X;

            public AdjustState(AILancer ai) : base(ai)
            {
                ai.anime.StartMoving();
                SPEED_X = ai.param.adjust.speedX;
            }

            public override State step()
            {
                Player player = ai.stage.player;
                Lancer lancer = ai.lancer;
                float dx = player.position.X - lancer.position.X;
                float dy = player.position.Y - lancer.position.Y;

                // On the ground, velocity is reset to landVelocity.X before the walking speed is
                // added, so walking speed does not build up across steps.
                if (lancer.landing) {
                    lancer.velocity.X = lancer.landVelocity.X;
                } else {
                    lancer.velocity.X += -ai.AIR_RESIST_COE * lancer.velocity.X * PlaySpeed;
                }

                // The lancer walks only when it is 3 or more units off ADJUST_DISTANCE. The sign
                // product moves it away from the player when too close and toward the player when
                // too far; e.g. with ADJUST_DISTANCE 48 and dx 30 the result is -SPEED_X, stepping
                // left, away from a player on the right.
                if (lancer.landing && Math.Abs(Math.Abs(dx) - ai.ADJUST_DISTANCE) >= 3) {
                    lancer.velocity.X += -Math.Sign(ai.ADJUST_DISTANCE - Math.Abs(dx)) * Math.Sign(dx) * SPEED_X;
                }
                lancer.looksLeft = dx < 0;

                // State changes are only considered on the ground; in the air the lancer keeps
                // adjusting.
                if (!lancer.landing) {
                    return this;
                }


                if (ai.MeetDodgeCondition()) {
                    return new DodgeState(ai);
                }

                // An attack is considered only when the distance lies between about 0.84 times
                // ADJUST_DISTANCE (the square root of 0.7) and ATTACK_RADIUS, and the player is
                // less than half the radius below the lancer (positive dy is below). The upward
                // thrust has priority, and the forward thrust needs |dy| within a sixth of the
                // radius.
                if ((dx * dx + dy * dy).IsBetween(ai.ADJUST_DISTANCE * ai.ADJUST_DISTANCE * 0.7f, ai.ATTACK_RADIUS * ai.ATTACK_RADIUS)
                        && dy < ai.ATTACK_RADIUS / 2.0f) {
                    if (ai.MayHitAttackUp()) {
                        return new AttackUpState(ai);
                    }
                    if (Math.Abs(dy) <= ai.ATTACK_RADIUS / 6.0f) {
                        return new AttackForwardState(ai);
                    }
                }

                if (Math.Abs(dx) > ai.WAKE_UP_DISTANCE) {
                    return new WaitState(ai);
                }

                return this;
            }
        }


        class DodgeState : State
        {
            private readonly float MOVE_DISTANCE_X;
            private readonly float SPEED_X;

            private readonly bool reverse;

            private readonly int times;
            private readonly float departureX;


            public DodgeState(AILancer ai, bool reverse = false) : this( ai, reverse, 0 )
            {}

            private DodgeState( AILancer ai, bool reverse, int times ) : base( ai )
            {
                MOVE_DISTANCE_X = ai.param.dodge.moveDistX;
                SPEED_X = ai.param.dodge.speedX;

                // The dodge direction points away from the player. If both X coordinates are
                // equal, Sign gives 0 and the jump has no horizontal speed.
                int dir = -Math.Sign( ai.stage.player.position.X - ai.mover.position.X );
                this.reverse = reverse;
                if ( reverse ) {
                    dir = -dir;
                }
                // Launch speed is derived from the horizontal travel: MOVE_DISTANCE_X / SPEED_X is
                // the travel time, halved for the rise, then scaled by 0.4; e.g. 64 / 4 / 2 × 0.4
                // = 3.2.
                var jumpSpeedY = MOVE_DISTANCE_X / SPEED_X / 2.0f * 0.4f;
                ai.lancer.velocity = new Vector2( dir * SPEED_X, -jumpSpeedY );

                departureX = ai.mover.position.X;
                this.times = times + 1;
                ai.anime.StartDodge();
            }

            public override State step()
            {
                if (ai.lancer.landing) {
                    ai.lancer.velocity.X = ai.lancer.landVelocity.X;
                    // If the lancer lands within 5 units of where it took off, it dodges again in
                    // the opposite direction. times starts at 1 and grows with each retry, so
                    // there are at most 6 jumps before the lancer falls back to WaitState.
                    if ( Math.Abs( departureX - ai.lancer.position.X ) < 5.0f && times <= 5 ) {
                        return new DodgeState( ai, !reverse, times );
                    } else {
                        return new WaitState(ai);
                    }
                }
                return this;
            }
        }


        class AttackForwardState : State
        {
            private static readonly int animeInterval = 8;
            /// <summary>
            /// Phase lengths in frames. The code reads index 2 as the first thrust's length for
            /// prediction and speed, index 4 for the second thrust's speed, and index 6 as the
            /// closing pause, which at 0 skips that loop.
            /// </summary>
            private static readonly int[] PERIODS = {
                2 * animeInterval, 2 * animeInterval, animeInterval, 2 * animeInterval, animeInterval, animeInterval, 0
             };
            private static readonly float SPEED_X = 0.1f;
            private readonly float FIRST_ATTACK_SPEED_X;
            private readonly float SECOND_ATTACK_SPEED_X;

            private bool alreadyDamages;
            /// <summary>
            /// Holds the attack's progress; each step resumes CoStep up to its next yield.
            /// </summary>
            private readonly IEnumerator<State> coStepItr;

            public AttackForwardState(AILancer ai) : base(ai)
            {
                ai.anime.StartAttackForward();
                coStepItr = CoStep();
                this.FIRST_ATTACK_SPEED_X = ai.param.attackForward.firstAttackSpeed;
                this.SECOND_ATTACK_SPEED_X = ai.param.attackForward.secondAttackSpeed;
            }

            IEnumerator<State> CoStep()
            {
                Player player = ai.stage.player;
                Lancer lancer = ai.lancer;
                Lance lance = ai.lancer.lance;
                LancerAnimation anime = ai.anime;

                // dx is captured once, so the approach during the first preparation keeps using
                // the starting distance. Because grounded velocity is reset every step, this gives
                // a steady SPEED_X drift rather than acceleration.
                float dx = player.position.X - lancer.position.X;
                int dir = lancer.looksLeft ? -1 : 1;

                // During the first preparation the attack can still turn into a dodge or an upward
                // thrust. The yield break after handing off ends the iterator.
                while (anime.IsAttackForwardFirstPrepare1()) {
                    if (Math.Abs(Math.Abs(dx) - ai.ADJUST_DISTANCE) >= 3) {
                        accelerateXIfLanding(-Math.Sign(ai.ADJUST_DISTANCE - Math.Abs(dx)) * Math.Sign(dx) * SPEED_X);
                    }
                    if (ai.MeetDodgeCondition()) {
                        yield return new DodgeState(ai);
                        yield break;
                    }
                    if (ai.MayHitAttackUp()) {
                        yield return new AttackUpState(ai);
                        yield break;
                    }
                    yield return this;
                }
                while (anime.IsAttackForwardFirstPrepare2()) {
                    if (ai.MayHitAttackUp()) {
                        yield return new AttackUpState(ai);
                        yield break;
                    }
                    yield return this;
                }
                // Aims the first thrust at the player's predicted X after PERIODS[2] frames. The
                // gap ahead of the lance tip is clamped at 0, increased by 4, spread over those
                // frames and capped at FIRST_ATTACK_SPEED_X; e.g. a gap of 40 gives 44 / 8 = 5.5
                // per frame unless the cap is lower.
                float futurePlayerPosX = FuturePlayerPosX(PERIODS[2]);
                float finalDistX = System.Math.Max(dir * (futurePlayerPosX - lance.TipPos().X), 0) + 4.0f;
                var attackMoveSpeedFirst = Math.Min(FIRST_ATTACK_SPEED_X, finalDistX / PERIODS[2]);

                Sound.Lancer.Play();
                while (anime.IsAttackForwardFirstAttack()) {
                    accelerateXIfLanding(dir * attackMoveSpeedFirst);
                    AttackPlayer();
                    yield return this;
                }

                // Clears the hit flag so the second thrust can hurt again, and turns the lancer to
                // face the player's current side.
                alreadyDamages = false;
                dx = player.position.X - lancer.position.X;
                lancer.looksLeft = dx < 0;
                dir = lancer.looksLeft ? -1: 1;

                while ( anime.IsAttackForwardSecondPrepare() ) {
                    yield return this;
                }
                // The second thrust uses the player's current X without prediction, adds 16, and
                // spreads it over PERIODS[4] frames, capped at SECOND_ATTACK_SPEED_X.
                var distance = System.Math.Max(dir * (player.position.X - lance.TipPos().X), 0) + 16.0f;
                var attackMoveSpeedSecond = Math.Min(SECOND_ATTACK_SPEED_X, distance / PERIODS[4]);

                Sound.Lancer.Play();
                while ( anime.IsAttackForwardSecondAttack() ) {
                    accelerateXIfLanding( dir * attackMoveSpeedSecond );
                    AttackPlayer();
                    yield return this;
                }

                while ( anime.IsAttackForwardSecondStop() ) {
                    AttackPlayer();
                    yield return this;
                }

                // The pause is counted in play-speed units, so slow motion stretches it over more
                // updates.
                for ( float time = 0; time < PERIODS[6]; time += PlaySpeed ) {
                    yield return this;
                }

                if (lancer.landing) {
                    // Hops back 2 horizontally with an upward speed of 16 × 2 / 2 / 2 × 0.4 = 3.2,
                    // only if the lancer is on the ground.
                    var hopSpeedY = TILE_SIZE * 2 / 2.0f / 2.0f * 0.4f;
                    lancer.velocity = new Vector2( -dir * 2.0f, -hopSpeedY );
                }

                yield return new AdjustState(ai);
            }

            private float FuturePlayerPosX(int time)
            {
                return FuturePlayerPos(ai.stage.player, time).X;
            }

            public override State step()
            {
                Lancer lancer = ai.lancer;

                // Ground velocity is reset before MoveNext so the iterator's accelerations start
                // from the ground speed; air resistance runs after it, so it also acts on a hop
                // set in this step.
                if (lancer.landing) {
                    lancer.velocity.X = lancer.landVelocity.X;
                }

                coStepItr.MoveNext();

                if (!lancer.landing) {
                    lancer.velocity.X += -ai.AIR_RESIST_COE * lancer.velocity.X * PlaySpeed;
                }

                // Current is this state while the attack continues, or the next state once the
                // iterator hands off.
                return coStepItr.Current;
            }

            private void AttackPlayer()
            {
                // Once a hit lands, later calls in the same thrust do nothing.
                if (!alreadyDamages) {
                    alreadyDamages = ai.AttackPlayer();
                }
            }

            private void accelerateXIfLanding(float accX)
            {
                if (ai.lancer.landing) {
                    ai.lancer.velocity.X += accX;
                }
            }
        }


        class AttackUpState : State
        {
            private bool alreadyDamages;
            private readonly IEnumerator<State> coStepItr;

            public AttackUpState(AILancer ai) : base(ai)
            {
                ai.anime.StartAttackUp();
                // Unlike the forward attack, the upward thrust cannot be interrupted by a dodge,
                // lands at most one hit, and returns to WaitState.
                coStepItr = CoStep();
            }

            IEnumerator<State> CoStep()
            {
                LancerAnimation anime = ai.anime;
                while (anime.IsAttackUpPrepare()) {
                    yield return this;
                }
                Sound.Lancer.Play();
                while (anime.IsAttackUpAttack()) {
                    AttackPlayer();
                    yield return this;
                }
                while (anime.IsAttackUpEndTime()) {
                    yield return this;
                }

                yield return new WaitState(ai);
            }

            public override State step()
            {
                Lancer lancer = ai.lancer;

                if (lancer.landing) {
                    lancer.velocity.X = lancer.landVelocity.X;
                } else {
                    lancer.velocity.X += -ai.AIR_RESIST_COE * lancer.velocity.X * PlaySpeed;
                }

                coStepItr.MoveNext();
                return coStepItr.Current;
            }

            private void AttackPlayer()
            {
                if (!alreadyDamages) {
                    alreadyDamages = ai.AttackPlayer();
                }
            }
        }


        class DeathState : State
        {
            /// <summary>
            /// Death lasts 42 play-speed units, e.g. 42 updates at play speed 1 or 84 at 0.5.
            /// </summary>
            private static readonly int TIME_LEN = 42;

            private float timeCounter;

            public DeathState(AILancer ai) : base(ai)
            {
                Lancer lancer = ai.lancer;
                ai.anime.StartDeath();
                ai.stage.AddEffect(new DeathBloodEffect(lancer));
            }


            public override State step()
            {
                Lancer lancer = ai.lancer;
                Stage stage = ai.stage;

                if (lancer.landing) {
                    lancer.velocity.X = lancer.landVelocity.X;
                } else {
                    lancer.velocity.X += -ai.AIR_RESIST_COE * lancer.velocity.X * PlaySpeed;
                }

                timeCounter += PlaySpeed;
                // When time runs out the lancer is marked expired and its drop item is spawned at
                // its position.
                if (timeCounter  >= TIME_LEN) {
                    lancer.isExpired = true;
                    new DroppingItem(stage, lancer).Do();
                }
                return this;
            }
        }

    }
}
