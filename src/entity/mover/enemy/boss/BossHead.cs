/*
 * Builds and drives a segmented boss plus two fire enemies. The head creates ten body segments, a
 * tail and two legs, plus, in the second form only, a reversed scale and a horn hook, and
 * registers each with AddEntity. Every frame AIBossHeadMove steps a coroutine chosen by nextState,
 * and AIBossChaseHead drags a chain of joint points behind the head and places the segments, tail
 * and legs on it. BossFire flies straight. BossPillerOfFire rises, flares for a while and sinks
 * before it expires.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.effect.stage;
using SharedProject1.entity.collision;
using SharedProject1.entity.mover.ai;
using SharedProject1.entity.mover.boss;
using SharedProject1.entity.mover.enemy.boss.state;
using SharedProject1.graphics;
using SharedProject1.sound;
using SharedProject1.stage;
using SharedProject1.stage_event;
using SharedProject1.stage_event.boss;

namespace SharedProject1.entity.mover.enemy.boss
{
    /// <summary>
    /// The head leads the whole chain: the other parts follow its position and orientation, and it
    /// checks contact damage for its segments as well as for itself.
    /// </summary>
    class BossHead : Enemy
    {
        private const int DAMAGE = 2;
        /// <summary>
        /// UseItem has cases for FIRE, FIRE_BALL, FIRE_BALL2, WIND and GRAVITY. NONE and FIRE_SEA
        /// match no case, so passing them does nothing.
        /// </summary>
        public enum ITEM
        {
            NONE,
            FIRE_BALL,
            FIRE_BALL2,
            FIRE,
            WIND,
            GRAVITY,
            FIRE_SEA
        }

        /// <summary>
        /// While false, AttacksPlayer deals no damage and holds the cooldown at zero. Contact
        /// damage can therefore land on the first call after it is set back to true.
        /// </summary>
        public bool CanAttackPlayer { get; set; } = true;

        private const int BODIES_NUM = 10;
        public BossBody[] Bodies = new BossBody[BODIES_NUM];
        public BossTail Tail { get; private set; }
        public BossReversedScale ReversedScale { get; private set; }
        public BossFrontLeg frontLeg;
        public BossHindLeg hindLeg;
        private readonly bool isFirstForm;
        private BossHornHook hook;
        private const float BOSS_HP = 100;

        /// <summary>
        /// Segment i sits between joints i and i + 1, so ten segments use joints 0 to 10 and the
        /// tail sits between joints 10 and 11. That is why the array has BODIES_NUM + 2 entries.
        /// </summary>
        private Vector2[] jointPosition = new Vector2[BODIES_NUM + 2];
        /// <summary>
        /// The constructor fills this with 24 nulls, so indexes 0 to 23 can be assigned directly.
        /// </summary>
        public List<Rail> rails = new List<Rail>(24);

        private SpriteEffects flipHead;
        /// <summary>
        /// Contact-damage cooldown. Each AttacksPlayer call lowers it by PlaySpeed, and a landed
        /// hit resets it to MAX_INVINSIBLE_TIME.
        /// </summary>
        private float invinsibleTime;
        private float MAX_INVINSIBLE_TIME = 30;

        /// <summary>
        /// While true, AIBossHeadMove throws away its coroutine on every call, so the state for
        /// nextState restarts from its first step each frame.
        /// </summary>
        public bool onEvent;
        public bool placedLeft;

        public BossHead(Vector2 position, Stage stage, bool isFirstForm) : base(stage, BOSS_HP)
        {
            SetSize(new Vector2(80, 80));
            this.position = position;
            canHitWall = false;
            this.isFirstForm = isFirstForm;

            // Each form starts in its own state range: the first form at 0 of 0 to 4, the second
            // at 5 of 5 to 9, matching the two switches in GetNextEnumurator.
            if (isFirstForm)
            {
                nextState = 0;
            }
            else
            {
                nextState = 5;
            }

            for (int i = 0; i < 24; i++)
            {
                rails.Add(null);
            }
            // Segments are created on the head's position. AIBossChaseHead later sets every
            // segment's position from the joint chain.
            for (var i = 0; i < BODIES_NUM; i++)
            {
                Bodies[i] = new BossBody(stage, position, isFirstForm, maxHp);
                AddEntity(Bodies[i]);
            }
            if (isFirstForm)
            {
                Tail = new BossTail(stage, position, isFirstForm, 500);
            }
            else
            {
                Tail = new BossTail(stage, position, isFirstForm, 0);
            }
            AddEntity(Tail);
            // Only the second form gets a reversed scale and a horn hook. Update touches both only
            // when isFirstForm is false, so they stay unused in the first form.
            if (!isFirstForm)
            {
                ReversedScale = new BossReversedScale(stage, GetReversedScalePosition(), 200.0f);
                AddEntity(ReversedScale);
            }
            frontLeg = new BossFrontLeg(stage, isFirstForm, position);
            hindLeg = new BossHindLeg(stage, isFirstForm, position);
            AddEntity(frontLeg);
            AddEntity(hindLeg);
            if (!isFirstForm)
            {
                hook = new BossHornHook(stage, GetHornPosition());
                AddEntity(hook);
            }
            if (isFirstForm)
            {
                sprite = Art.BossHead;
            }
            else
            {
                sprite = Art.BossHead2;
            }

            // AIBossHeadMove steers the head through state coroutines. AIBossChaseHead lays the
            // segments, tail and legs along the joint chain behind it.
            AddAI(new AIBossHeadMove(this));
            AddAI(new AIBossChaseHead(this));

            body.LeftTop = new Vector2(-25, -10);
            body.RightBottom = new Vector2(18, 25);
        }

        /// <summary>
        /// Hurt comes last in the condition, so it is called only when the cooldown has run out and
        /// a box touches the player. A hit that Hurt accepts shows the damage effect, starts the
        /// post-damage slowdown and restarts the cooldown at 30. The countdown runs on every call,
        /// so at PlaySpeed 1 the next hit can land 30 calls later.
        /// </summary>
        public void AttacksPlayer()
        {
            if (CanAttackPlayer)
            {
                if (invinsibleTime <= 0 && HitsPlayer() && stage.player.Hurt(DAMAGE))
                {
                    stage.AddEffect(new DamageEffect(stage.player.position));
                    stage.StartAfterDamageSlow();
                    invinsibleTime = MAX_INVINSIBLE_TIME;
                }
                invinsibleTime -= PlaySpeed;
            }
            else
            {
                invinsibleTime = 0f;
            }
        }
        /// <summary>
        /// Only the first form counts the head's own box, and the legs and tail are never checked
        /// here. In the second form with nextState 9, the loop skips every segment, so no contact
        /// is reported.
        /// </summary>
        private bool HitsPlayer()
        {
            if (isFirstForm && Collision.on(Body, stage.player.Body))
            {
                return true;
            }
            foreach (var body in Bodies)
            {
                if (!isFirstForm && nextState == 9) continue;
                if (Collision.on(body.Body, stage.player.Body))
                {
                    return true;
                }
            }
            return false;
        }

        public override void Update()
        {
            // The hook and scale are repositioned after UpdatePosition, so they follow this
            // frame's head position. Contact damage is checked last, after the move.
            base.Update();
            UpdatePosition();
            if (!isFirstForm)
            {
                hook.position = GetHornPosition();
                ReversedScale.position = GetReversedScalePosition();
            }
            AttacksPlayer();
        }

        public void UseItem(ITEM item)
        {
            switch (item)
            {
                // Fires from the mouth along the head's orientation at speed 10. For example,
                // orientation 0 gives velocity (10, 0).
                case ITEM.FIRE:
                    AddEntity(new BossFire(stage, GetMouthPosition(),
                        new Vector2((float) Math.Cos(orientation), (float) Math.Sin(orientation)) * 10));
                    break;
                case ITEM.FIRE_BALL:
                    AddEntity(new BossFireBall(stage, this, true));
                    break;
                case ITEM.FIRE_BALL2:
                    AddEntity(new BossFireBall(stage, this, false));
                    break;
                case ITEM.WIND:
                    // Saves the currently playing event on the stack, pushes a gust whose flag is
                    // the opposite of placedLeft, and plays that gust as the new top.
                    EventManager.PushPlayingEvent();
                    EventManager.PushEvent(new GustOfWindEvent(!placedLeft, stage.player));
                    EventManager.PlayStackTopEvent();
                    break;
                case ITEM.GRAVITY:
                    // Sets the player's invert flag directly and plays the invert sound.
                    stage.player.gravityInvert = true;
                    Sound.GravityInvert.Play();
                    break;
            }
        }

        /// <summary>
        /// Spawns a BossCharcoal at the mouth position, passing velocity and isRed through
        /// unchanged.
        /// </summary>
        public void ShootFirePiller(Vector2 velocity, bool isRed)
        {
            AddEntity(new BossCharcoal(stage, GetMouthPosition(), velocity, isRed));
        }

        public void MakeSeaOfFire(Vector2 position)
        {
            AddEntity(new SeaOfFireUnit(stage, position));
        }
        public bool wantsInvert;
        /// <summary>
        /// Picks the coroutine AIBossHeadMove starts once the current one ends. HitsPlayer also
        /// reads it.
        /// </summary>
        public int nextState;
        /// <summary>
        /// flipHead only changes outside a middle band. Above 2π/3 in size the head flips
        /// vertically, below π/3 it is unflipped, and in between the previous choice is kept, so
        /// the sprite doesn't flicker near straight up or down. flipHead is set only here, so the
        /// anchor methods below use the flip from the last drawn frame.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            sprite.orientation = orientation;
            if (orientation > (2.0 / 3.0) * Math.PI || orientation < -(2.0 / 3.0) * Math.PI)
            {
                flipHead = SpriteEffects.FlipVertically;
            }
            else if (orientation < (1.0 / 3.0) * Math.PI && orientation > -(1.0 / 3.0) * Math.PI)
            {
                flipHead = SpriteEffects.None;
            }
            sprite.Draw(spriteBatch, position, flipHead);
        }

        /// <summary>
        /// Returns a point 7 units from the heading at a right angle, on the side chosen by
        /// flipHead, and one frame of velocity ahead of position. At orientation 0 the offset is
        /// (0, 7) unflipped and (0, -7) flipped.
        /// </summary>
        public Vector2 GetHeadJointPosition()
        {
            if (flipHead == SpriteEffects.FlipVertically) return position + velocity * PlaySpeed + new Vector2((float)(7 * Math.Sin(orientation)), (float)(-7 * Math.Cos(orientation)));
            return position + velocity * PlaySpeed + new Vector2((float)(7 * -Math.Sin(orientation)), (float)(7 * Math.Cos(orientation)));

        }

        /// <summary>
        /// Returns a point 32 units from the centre at orientation plus a fixed angle, or minus it
        /// when flipped, so the mouth mirrors across the heading with the sprite. Like the joint
        /// point, it is one frame of velocity ahead.
        /// </summary>
        public Vector2 GetMouthPosition()
        {
            if (flipHead == SpriteEffects.FlipVertically) return position + velocity * PlaySpeed + new Vector2((float)(32 * Math.Cos(orientation - 0.718823)), (float)(32 * Math.Sin(orientation - 0.718823)));
            return position + velocity * PlaySpeed + new Vector2((float)(32 * Math.Cos(orientation + 0.718823)), (float)(32 * Math.Sin(orientation + 0.718823)));
        }

        /// <summary>
        /// Unlike the other anchors, this one has no velocity term. Unflipped at orientation 0 the
        /// angle is -3π/4, giving an offset of about (-26.9, -26.9). Flipped, it uses +3π/4, giving
        /// about (-26.9, 26.9).
        /// </summary>
        public Vector2 GetHornPosition()
        {
            var length = 38.0f;
            if (flipHead == SpriteEffects.FlipVertically) return position + new Vector2((float)(length * Math.Cos(orientation + (3 * Math.PI) / 4)), (float)(length * Math.Sin(orientation + (3 * Math.PI) / 4)));
            return position + new Vector2((float)(length * Math.Cos(orientation - (3 * Math.PI) / 4)), (float)(length * Math.Sin(orientation - (3 * Math.PI) / 4)));

        }

        /// <summary>
        /// Returns a point 30 units from the heading at a right angle, one frame of velocity ahead.
        /// At orientation 0 the offset is (0, 30) unflipped and (0, -30) flipped.
        /// </summary>
        public Vector2 GetReversedScalePosition()
        {
            if (flipHead == SpriteEffects.FlipVertically) return position + velocity * PlaySpeed + new Vector2((float)(30 * Math.Cos(orientation - Math.PI / 2)), (float)(30 * Math.Sin(orientation - Math.PI / 2)));
            return position + velocity * PlaySpeed + new Vector2((float)(30 * Math.Cos(orientation + Math.PI / 2)), (float)(30 * Math.Sin(orientation + Math.PI / 2)));
        }

        public override bool CanBeHurt()
        {
            return false;
        }

        /// <summary>
        /// Runs the boss states as coroutines, taking exactly one MoveNext step per call from the
        /// enumerable that a state's Update(head) returns.
        /// </summary>
        class AIBossHeadMove : AI
        {
            private BossHead head;
            public AIBossHeadMove(BossHead head) : base(head)
            {
                this.head = head;
            }
            private System.Collections.Generic.IEnumerator<BossHead> enumerator;
            public override void Update()
            {
                if (head.onEvent)
                {
                    enumerator = null;
                }
                // When the current coroutine is missing or finished, the next one is fetched and
                // stepped in the same call, so no call passes without a step. If GetNextEnumurator
                // returns null, the head reference is left alone and a new fetch is tried on the
                // next call.
                if (enumerator == null || !enumerator.MoveNext())
                {
                    enumerator = GetNextEnumurator();
                    if (enumerator != null)
                    {
                        enumerator.MoveNext();
                        // The yielded BossHead replaces this AI's head reference, which later
                        // calls and the velocity line below use.
                        head = enumerator.Current;
                    }
                }
                else
                {
                    head = enumerator.Current;
                }
                // Pins both velocity bounds to the velocity the state left, on every call.
                head.maximumVelocity = head.minimumVelocity = head.velocity;
            }

            /// <summary>
            /// Only states of the current form are reachable: the first form maps 0 to 4 and the
            /// second maps 5 to 9. Any other nextState, including one from the other form's range,
            /// returns null.
            /// </summary>
            public System.Collections.Generic.IEnumerator<BossHead> GetNextEnumurator()
            {
                if (head.isFirstForm)
                {
                    switch (head.nextState)
                    {
                        case 0:
                            return new FirstFormStandBy().Update(head).GetEnumerator();
                        case 1:
                            return new ShootOutFire1().Update(head).GetEnumerator();
                        case 2:
                            return new GustOfWind().Update(head).GetEnumerator();
                        case 3:
                            return new RushOnRoof().Update(head).GetEnumerator();
                        case 4:
                            return new RandomWalk().Update(head).GetEnumerator();
                    }
                }
                else
                {
                    switch (head.nextState)
                    {
                        case 5:
                            return new SecondFormStandBy().Update(head).GetEnumerator();
                        case 6:
                            return new ShootOutFirePiller().Update(head).GetEnumerator();
                        case 7:
                            return new RushOnRoof2().Update(head).GetEnumerator();
                        case 8:
                            return new SeaOfFire().Update(head).GetEnumerator();
                        case 9:
                            return new InvertGravity().Update(head).GetEnumerator();
                    }
                }
                return null;
            }

        }

        /// <summary>
        /// Keeps the body as a follow-the-leader chain. Each joint is pulled toward the one before
        /// it until it is no farther than its link length, and then the segments and tail are
        /// placed between consecutive joints.
        /// </summary>
        class AIBossChaseHead : AI
        {
            private BossHead head;
            public AIBossChaseHead(BossHead head) : base(head)
            {
                this.head = head;
            }

            /// <summary>
            /// Returns position2 unchanged when it is within length of position1; otherwise it
            /// returns the point at exactly length from position1 on the line toward position2.
            /// With position1 (0, 0) and length 42, position2 (84, 0) becomes (42, 0), while (30,
            /// 0) stays where it is.
            /// </summary>
            private Vector2 GetJointPosition(Vector2 position1, Vector2 position2, float length)
            {
                if ((position1 - position2).LengthSquared() > length * length)
                {
                    return position1 + Vector2.Normalize(position2 - position1) * length;
                }
                else
                {
                    return position2;
                }
            }

            public override void Update()
            {
                // Joints are walked from head to tail, so each one is pulled toward where its
                // predecessor moved in this same call.
                for (var i = 0; i < head.jointPosition.Length; i++)
                {
                    if (i == 0)
                    {
                        // HeadBodyLength is 0, so joint 0 always lands exactly on the head's joint
                        // point.
                        head.jointPosition[0] = GetJointPosition(head.GetHeadJointPosition(), head.jointPosition[0], BossBody.HeadBodyLength);
                    }
                    else if (i == head.jointPosition.Length - 1)
                    {
                        head.jointPosition[i] = GetJointPosition(head.jointPosition[i - 1], head.jointPosition[i], BossTail.BodyTailLength);
                    }
                    else
                    {
                        head.jointPosition[i] = GetJointPosition(head.jointPosition[i - 1], head.jointPosition[i], BossBody.BodyLength);
                    }
                }
                for (var i = 0; i < head.Bodies.Length; i++)
                {
                    // Segment i sits midway between joints i and i + 1. Segments 1 and 7 also
                    // carry the front and hind legs, whose horizontal flip follows that segment's
                    // vertical flip from its last Draw.
                    head.Bodies[i].position = (head.jointPosition[i] + head.jointPosition[i + 1]) / 2;
                    if (i == 1)
                    {
                        head.frontLeg.position = head.Bodies[i].position;
                        head.frontLeg.flipBody = head.Bodies[i].flipBody == SpriteEffects.None ? SpriteEffects.None : SpriteEffects.FlipHorizontally;
                    }
                    if (i == 7)
                    {
                        head.hindLeg.position = head.Bodies[i].position;
                        head.hindLeg.flipBody = head.Bodies[i].flipBody == SpriteEffects.None ? SpriteEffects.None : SpriteEffects.FlipHorizontally;
                    }
                    // The Atan2 of joint i minus joint i + 1 points each segment toward the head.
                    // For example, joint i at (42, 0) and joint i + 1 at (0, 0) give orientation
                    // 0.
                    head.Bodies[i].orientation = (float)Math.Atan2(head.jointPosition[i].Y - head.jointPosition[i + 1].Y, head.jointPosition[i].X - head.jointPosition[i + 1].X);
                }
                // The tail uses the last two joints, 10 and 11; its link length is
                // BossTail.BodyTailLength.
                head.Tail.position = (head.jointPosition[BODIES_NUM] + head.jointPosition[BODIES_NUM + 1]) / 2;
                head.Tail.orientation = (float)Math.Atan2(head.jointPosition[BODIES_NUM].Y - head.jointPosition[BODIES_NUM + 1].Y, head.jointPosition[BODIES_NUM].X - head.jointPosition[BODIES_NUM + 1].X);

            }
        }
    }

    /// <summary>
    /// One link of the chain. The head's AIBossChaseHead sets its position and orientation, and it
    /// can't be hurt.
    /// </summary>
    class BossBody : Enemy
    {
        private const int DAMAGE = 1;
        /// <summary>
        /// Distance allowed between consecutive joints, and so between the centres of neighbouring
        /// segments when the chain lies straight and taut.
        /// </summary>
        public static readonly float BodyLength = 42.0f;
        public static readonly float HeadBodyLength = 0.0f;
        public SpriteEffects flipBody;
        public BossBody(Stage stage, Vector2 position, bool isFirstForm, float maxHp) : base(stage, maxHp)
        {
            SetSize(new Vector2(48, 48));
            this.position = position;
            canHitWall = false;
            if (isFirstForm)
            {
                sprite = Art.BossBody;
            }
            else
            {
                sprite = Art.BossBody2;
            }

            body.LeftTop = new Vector2(-21, -14);
            body.RightBottom = new Vector2(21, 22);
        }

        public override void Update()
        {
            base.Update();
            UpdatePosition();
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // Uses the same flip band as the head. The chase AI reads flipBody to flip the legs.
            sprite.orientation = orientation;
            if (orientation > (2.0 / 3.0) * Math.PI || orientation < -(2.0 / 3.0) * Math.PI)
            {
                flipBody = SpriteEffects.FlipVertically;
            }
            else if (orientation < (1.0 / 3.0) * Math.PI && orientation > -(1.0 / 3.0) * Math.PI)
            {
                flipBody = SpriteEffects.None;
            }
            sprite.Draw(spriteBatch, position, flipBody);
        }

        public override bool CanBeHurt()
        {
            return false;
        }
    }

    /// <summary>
    /// Fire made by UseItem(FIRE). It flies at the velocity it was given, damages on touch, and
    /// can't be hurt even though it is built with 100 HP.
    /// </summary>
    class BossFire : Enemy
    {
        private const int DAMAGE = 1;
        private readonly Animation flaring;

        public BossFire(Stage stage, Vector2 position, Vector2 direction) : base(stage, 100)
        {
            this.position = position;
            sprite = Art.BossFire;
            SetSize(new Vector2(32, 22));
            flaring = new Animation(sprite, 2, 0, 1, 0);
            // AIVanish ends the fire at a wall, floor or ceiling; the hit sound plays on the frame
            // it expires.
            AddAI(new AIMoveStraight(this, direction));
            AddAI(new AITouchDamage(this, DAMAGE));
            AddAI(new AIVanish(this));
        }

        public override void Update()
        {
            base.Update();
            if (isExpired)
            {
                Sound.DragonHitFire.Play();
            }
            UpdatePosition();
            flaring.Update();
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // Turns the sprite to face along its velocity; velocity (0, 10), for example, gives
            // π/2.
            sprite.orientation = (float)Math.Atan2(velocity.Y, velocity.X);
            flaring.Draw(spriteBatch, position);
        }

        public override bool CanBeHurt()
        {
            return false;
        }
    }

    /// <summary>
    /// A fire column that grows, holds and shrinks. RISING lifts the top of its hit box from 28
    /// until it passes -16, FLARING holds for FLARING_TIME, and FALLING lowers it until it passes
    /// 28, after which it expires.
    /// </summary>
    class BossPillerOfFire : Enemy
    {
        private const int DAMAGE = 1;
        private readonly Animation rising;
        private readonly Animation flaring;
        private readonly Animation falling;
        public PillerState state = PillerState.RISING;
        public static readonly float FLARING_TIME = 60;
        public readonly int PILLER_SIZE = 20;

        private float timer;
        /// <summary>
        /// Top edge of the hit box relative to position. The bottom edge stays at 32, so the box
        /// starts 4 high and grows as height drops.
        /// </summary>
        private float height = 28;

        public enum PillerState
        {
            RISING,
            FLARING,
            FALLING
        }

        private bool isRed;

        public BossPillerOfFire(Stage stage, Vector2 position, bool isRed) : base(stage, 100)
        {
            // The hit sound plays once, when the column is created.
            Sound.DragonHitFire.Play();
            this.isRed = isRed;
            this.position = position;
            this.state = PillerState.RISING;
            if(isRed)
            {
                sprite = Art.BossPillerOfFireRed;
            }
            else
            {
                sprite = Art.BossPillerOfFireBlue;
            }


            body.LeftTop = new Vector2(-10, 28);
            body.RightBottom = new Vector2(10, 32);
            rising = new Animation(sprite, 4, 0, 5, 5);
            flaring = new Animation(sprite, 4, 6, 8, 6);
            falling = new Animation(sprite, 4, 9, 14, 14);
            AddAI(new AITouchDamage(this, DAMAGE));
        }

        private void SetPillerHeight()
        {
            body.LeftTop = new Vector2(-10, height);
        }
        /// <summary>
        /// Starts at 0, so the spread sound plays on the first Update and then every 15 calls. It
        /// counts calls, not PlaySpeed.
        /// </summary>
        int seMargin;
        public override void Update()
        {
            base.Update();
            if(seMargin == 0)
            {
                Sound.DragonSpreadFire.Play();
                seMargin = 15;
            }
            seMargin--;
            if (state == PillerState.RISING)
            {
                // At PlaySpeed 1, height goes 28, 26, 24 and so on. The check first sees -18 after
                // 23 steps, switches to FLARING, and still moves to -20 in that same call.
                if (height < -16)
                {
                    state = PillerState.FLARING;
                    // Only blue columns get AIApproachHealMagicPoint, added once when flaring
                    // starts.
                    if (!isRed)
                    {
                        AddAI(new AIApproachHealMagicPoint(this));
                    }
                }
                height -= PlaySpeed * 8 / 4;
                rising.Update();
            }
            else if (state == PillerState.FALLING)
            {
                if (height > 28)
                {
                    isExpired = true;
                }
                height += PlaySpeed * 8 / 4;
                falling.Update();
            }
            else
            {
                // timer grows by PlaySpeed and is checked before it grows. At PlaySpeed 1 the
                // column flares for 62 calls and switches once timer reads 61.
                if (timer > FLARING_TIME)
                {
                    state = PillerState.FALLING;
                }
                timer += PlaySpeed;
                flaring.Update();
            }
            // The box's top edge is set after the state step, so the hit box matches this call's
            // height.
            SetPillerHeight();
            UpdatePosition();
            // Ends the column early whenever the stage has no boss or the boss has expired.
            if (stage.boss == null || stage.boss.isExpired)
            {
                isExpired = true;
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            sprite.orientation = (float)Math.Atan2(velocity.Y, velocity.X);
            // Draws the animation that matches the current state.
            if (state == PillerState.RISING)
            {
                rising.Draw(spriteBatch, position);
            }
            else if (state == PillerState.FALLING)
            {
                falling.Draw(spriteBatch, position);
            }
            else
            {
                flaring.Draw(spriteBatch, position);
            }
        }

        public override bool CanBeHurt()
        {
            return false;
        }
    }
}
