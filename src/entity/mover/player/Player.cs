/*
 * The player character. It owns HP and MP, the current shuriken, sword and hook, a magic manager,
 * and AIs for touch movement, MP recovery, item pickup and death. Update runs the base mover logic
 * with all motion vectors rotated 180 degrees under inverted gravity, so the shared physics always
 * behaves as if gravity pulls toward positive Y. It then moves the player, eases the crouch shape
 * and advances the animations. HP and MP changes send the new value and a bar display time of 60
 * to the UI when that UI is a GameUI. Draw picks one frame from the dead, attack, ladder, air or
 * ground state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.effect.stage;
using SharedProject1.entity.collision;
using SharedProject1.entity.mover.ai;
using SharedProject1.entity.mover.item;
using SharedProject1.entity.mover.item.magic;
using SharedProject1.game_parameter;
using SharedProject1.graphics;
using SharedProject1.input;
using SharedProject1.sound;
using SharedProject1.stage;
using SharedProject1.ui;
using SharedProject1.util;
using System;
using System.Linq;

namespace SharedProject1.entity.mover.player
{
    class Player : Mover
    {
        /// <summary>
        /// Shared tuning values read by the constructor, Update and Draw.
        /// </summary>
        private PlayerParameter param = GameParameter.Player;

        public bool lookLeft;
        public bool climbUp;
        public bool walking = true;
        public bool canMove = true;

        private Animation walkAnime;
        private Animation crawlingAnime;
        private Animation climbingAnime;

        private Animation shurikenAnime;

        private Animation swordSwingAnime_A;
        private Animation swordSwingAnime_B;
        private Animation swordSwingAnime;
        /// <summary>
        /// MAX_MP caps recoveryMagicPoint, and INIT_MP is the starting MagicPoint.
        /// </summary>
        private readonly float MAX_HP;
        private readonly float MAX_MP;
        private readonly float INIT_MP;
        public float MagicPoint { get; private set; }

        public bool sliding;
        public bool climbingLadder;
        public bool slow;

        /// <summary>
        /// isGliding keeps vertical motion from flipping in InvertGravity and selects frame 32 in
        /// Draw.
        /// </summary>
        public bool isGliding, endGliding;
        public bool canStandOnNeedle;
        /// <summary>
        /// hadStrawMan holds the value hasStrawMan had at the start of the frame, and Hurt checks
        /// only that value. As a result, a straw man gained mid-frame does not block damage until
        /// the next frame. One consumed this frame keeps blocking every further hit for the rest of
        /// the frame.
        /// </summary>
        public bool hasStrawMan, hadStrawMan;
        private CharacterGlowEffect glowEffect;

        /// <summary>
        /// gravityInvert is the live state. gravityInverted copies it at the end of Update, so the
        /// two differ from a call to InvertGravity until that copy happens.
        /// </summary>
        public bool gravityInverted, gravityInvert;

        /// <summary>
        /// Update compares this against the throw and swing intervals, and while it is positive
        /// Draw shows the attack pose.
        /// </summary>
        public float attackInterval;
        public GrapplingHook hook;

        public Shuriken shuriken;
        public bool throwShuriken;

        public NinjaSword sword;
        public bool useNinjaSword;
        public NinjaSword.SwingType NextSwingType { get; private set; }

        public MagicManager magicManager;

        private MPRecoveryEffectManager mpRecoveryEffectManager;

        /// <summary>
        /// Non-zero only while the crouch is changing. While sliding and not yet fully crouched, it
        /// returns a push of 0.8 toward the facing side and 1.6 in positive Y. While standing back
        /// up, it returns the opposite push. Both are negated under inverted gravity. Once
        /// squatCounter settles at 0 or 1, it returns zero.
        /// </summary>
        public Vector2 SlidingVelocity
        {
            get
            {
                if (sliding)
                {
                    if (squatCounter < 1)
                        return new Vector2(lookLeft ^ gravityInvert ? -0.8f : 0.8f, gravityInvert ? -1.6f : 1.6f);
                }
                else
                {
                    if (squatCounter > 0)
                        return new Vector2(lookLeft ^ gravityInvert ? 0.8f : -0.8f, gravityInvert ? 1.6f : -1.6f);
                }

                return Vector2.Zero;
            }
        }

        /// <summary>
        /// 0 means standing and 1 means fully crouched. Update adds or subtracts 0.2 whenever the
        /// value is still short of its target, even if that step passes it, and the next Update
        /// clamps it to exactly 1 or 0.
        /// </summary>
        private float squatCounter;

        /// <summary>
        /// Grows with play time up to param.invinsibleTime. HurtByNeedle only deals damage once the
        /// timer has reached that cap.
        /// </summary>
        private float invinsibleByNeedleTimer;

        public Player(SharedProject1.stage.Stage stage, Vector2 position) : base(stage, GameParameter.Player.maxHp)
        {
            MAX_HP = param.maxHp;
            MAX_MP = param.maxMp;
            INIT_MP = param.initMp;

            glowEffect = new CharacterGlowEffect(this);
            sprite = Art.Ninja;
            SetSize(new Vector2(16, 16));
            walkAnime = new Animation(sprite, 6, 1, 8);
            crawlingAnime = new Animation(sprite, 9, 12, 17);
            climbingAnime = new Animation(sprite, 7, 18, 23);
            // Frame timings for the throw and swing animations come from the attack intervals, so
            // these animations scale with those parameters.
            shurikenAnime = new Animation(sprite, param.shuriken.throwInterval / 2, 24, 25, 25);
            swordSwingAnime_A = new Animation(sprite, param.sword.swingInterval / 3, 26, 29, 29);
            swordSwingAnime_B = new Animation(sprite, param.sword.swingInterval / 2, 30, 31, 31);
            // swordSwingAnime starts as animation A only so that it is not null. The first swing
            // trigger in Update replaces it.
            NextSwingType = NinjaSword.SwingType.B;
            swordSwingAnime = swordSwingAnime_A;
            this.position = position;
            // The standing body is 10 wide and 16 tall, reaching 9 below the origin and 7 above
            // it.
            body.LeftTop = new Vector2(-5, -7);
            body.RightBottom = new Vector2(5, 9);
            magicManager = new MagicManager(stage, this);
            MagicPoint = INIT_MP;
            AddAI(new AIMoveByTouch(this));
            AddAI(new AIRecoveryMPByFountain(this));
            AddAI(new AIPickUpItem(this));
            AddAI(new AIDeathByPress(this));
            AddAI(new AIPlayerDeath(this));
            mpRecoveryEffectManager = new MPRecoveryEffectManager(stage);

            Input.CurrentUI.SetPlayer(this);
        }

        /// <summary>
        /// The UI is updated only when base.Heal reports success. The HP shown is truncated to an
        /// int.
        /// </summary>
        public override bool Heal(float value)
        {
            var result = base.Heal(value);

            if (result)
            {
                if (Input.CurrentUI is GameUI)
                {
                    (Input.CurrentUI as GameUI).HPBarDrawTime = 60;
                    (Input.CurrentUI as GameUI).PlayerHP = (int)hp;
                }
            }

            return result;
        }

        public override bool Hurt(float value)
        {
            // A straw man present at the start of the frame absorbs the hit. It is removed, the
            // call returns true, and base.Hurt is skipped, so HP does not change.
            if (hadStrawMan)
            {
                Sound.StrawMan.Play();
                hasStrawMan = false;
                return true;
            }

            var result = base.Hurt(value);

            if (result)
            {
                if(Input.CurrentUI is GameUI)
                {
                    (Input.CurrentUI as GameUI).HPBarDrawTime = 60;
                    (Input.CurrentUI as GameUI).PlayerHP = (int)hp;
                }
            }

            return result;
        }

        /// <summary>
        /// For example, with invinsibleTime at 60, a second needle hit only lands once 60 units of
        /// play time have passed. A hit absorbed by a straw man also returns true and so resets the
        /// timer.
        /// </summary>
        public bool HurtByNeedle(float value)
        {
            if (invinsibleByNeedleTimer < param.invinsibleTime)
                return false;

            var result = Hurt(value);

            if (result)
                invinsibleByNeedleTimer = 0;

            return result;
        }

        /// <summary>
        /// Spending is all or nothing. With 3 MP, a cost of 5 fails and leaves MP unchanged, while
        /// a cost of exactly 3 succeeds and leaves 0.
        /// </summary>
        public bool consumeMagicPoint(float point)
        {
            if (point > MagicPoint)
                return false;
            else
            {
                MagicPoint -= point;

                if (Input.CurrentUI is GameUI)
                {
                    (Input.CurrentUI as GameUI).MPBarDrawTime = 60;
                    (Input.CurrentUI as GameUI).PlayerMP = (int)MagicPoint;
                }

                return true;
            }
        }

        /// <summary>
        /// Does nothing at or above the cap. Otherwise it adds the amount and clamps, so with
        /// MAX_MP at 100, 95 + 10 gives 100. The pickup sound plays only when the current UI is a
        /// GameUI.
        /// </summary>
        public void recoveryMagicPoint(float point)
        {
            if (MagicPointIsMax() == false)
            {
                MagicPoint = Math.Min(MAX_MP, MagicPoint + point);

                mpRecoveryEffectManager.StartEffectIfNotWorks();
                
                if (Input.CurrentUI is GameUI)
                {
                    (Input.CurrentUI as GameUI).MPBarDrawTime = 60;
                    (Input.CurrentUI as GameUI).PlayerMP = (int)MagicPoint;

                    Sound.GetFire.Play();
                }
            }
        }

        public bool MagicPointIsMax()
        {
            return MagicPoint >= MAX_MP;
        }

        public override void Update()
        {
            glowEffect.Update();

            // Snapshot of the straw man state that Hurt checks for the rest of this frame.
            hadStrawMan = hasStrawMan;

            // Clamped so the timer stops at invinsibleTime instead of growing without limit.
            invinsibleByNeedleTimer = Math.Min(invinsibleByNeedleTimer + Entity.PlaySpeed, param.invinsibleTime);

            // Negating both axes turns the motion state 180 degrees, matching the pi rotation in
            // Draw, so base.Update can apply its usual physics. Limits are swapped as they are
            // negated to keep min at or below max; for example, Y limits of -2..5 become -5..2.
            if (gravityInvert)
            {
                velocity = -velocity;
                acceleration = -acceleration;

                var t = minimumVelocity;
                minimumVelocity = -maximumVelocity;
                maximumVelocity = -t;

                landVelocity = -landVelocity;
            }

            // magicManager also runs while the vectors are still mirrored.
            base.Update();
            magicManager.Update();

            // Mirrors everything back before UpdatePosition, so the actual move uses world
            // directions.
            if (gravityInvert)
            {
                velocity = -velocity;
                acceleration = -acceleration;

                var tempVelocity = minimumVelocity;
                minimumVelocity = -maximumVelocity;
                maximumVelocity = -tempVelocity;

                landVelocity = -landVelocity;
            }

            UpdatePosition();

            if (sliding)
            {
                if (squatCounter < 1)
                    squatCounter += 0.2f;
                else squatCounter = 1;
            }
            else
            {
                if (squatCounter > 0)
                    squatCounter -= 0.2f;
                else squatCounter = 0;
            }

            // The body eases from the standing box to a crouched box that is 18 wide and 8 tall.
            // With normal gravity, the top drops from -7 to 1 while the bottom stays at 9. Under
            // inverted gravity, the top stays at -9 while the bottom rises from 7 to -1.
            body.LeftTop = new Vector2(-5 - squatCounter * 4, gravityInvert ? -9 : -7 + squatCounter * 8);
            body.RightBottom = new Vector2(5 + squatCounter * 4, gravityInvert ? 7 - squatCounter * 8 : 9);
            
            // While this condition holds, the throw animation is restarted every frame. It only
            // advances once attackInterval falls below throwInterval - 1.
            if(attackInterval >= param.shuriken.throwInterval - 1)
            {
                shurikenAnime.InitAnimation();
            }

            if(attackInterval >= param.sword.swingInterval && useNinjaSword)
            {
                // Each trigger loads the animation for the current NextSwingType and then flips
                // it, so swings alternate. Because NextSwingType starts as B, the first triggered
                // swing shows animation B.
                if(NextSwingType == NinjaSword.SwingType.A)
                {
                    NextSwingType = NinjaSword.SwingType.B;
                    swordSwingAnime = swordSwingAnime_A;
                }
                else
                {
                    NextSwingType = NinjaSword.SwingType.A;
                    swordSwingAnime = swordSwingAnime_B;
                }
                swordSwingAnime.InitAnimation();
            }

            gravityInverted = gravityInvert;

            // Every animation advances each frame, including those not being drawn.
            walkAnime.Update();
            crawlingAnime.Update();
            climbingAnime.Update();
            shurikenAnime.Update();
            swordSwingAnime.Update();
        }

        /// <summary>
        /// Compares order exactly against fixed strings, so order must not be null. Each group of
        /// strings selects one magic type and requires the scroll at a given index of
        /// ItemScrollPickedUp. In the glider and stop-time groups, a match returns even if the
        /// scroll is missing. A string that matches nothing activates no magic.
        /// </summary>
        public void CallScrollMagic(string order)
        {
            if(order.Equals("840364210") 
                || order.Equals("80364210")
                || order.Equals("84036210") 
                || order.Equals("840124630")
                || order.Equals("80124630") 
                || order.Equals("84012630") 
                || order.Equals("846301240") 
                || order.Equals("842103640")
                || order.Equals("846304210")
                || order.Equals("842104630"))
            {
                if (GameData.Instance.ItemScrollPickedUp[2])
                    magicManager.ActivateMagic(MagicManager.MagicType.GLIDER);
                return;
            }
            if (order.Equals("8521036") && GameData.Instance.ItemScrollPickedUp[4])
            {
                magicManager.ActivateMagic(MagicManager.MagicType.GRAVITY);
                return;
            }
            if (order.Equals("8524630") && GameData.Instance.ItemScrollPickedUp[0])
            {
                magicManager.ActivateMagic(MagicManager.MagicType.HI_JUMP);
                return;
            }
            if (order.Equals("840124678")
                || order.Equals("80124678")
                || order.Equals("84012678")
                || order.Equals("842104678")
                || order.Equals("876421048")
                || order.Equals("87621048")
                || order.Equals("87642108")
                || order.Equals("876401248"))
            {
                if (GameData.Instance.ItemScrollPickedUp[3])
                    magicManager.ActivateMagic(MagicManager.MagicType.STOP_TIME);
                return;
            }
            if (order.Equals("8521473") && GameData.Instance.ItemScrollPickedUp[1])
            { 
                magicManager.ActivateMagic(MagicManager.MagicType.STRAW_MAN);
                return;
            }
        }

        /// <summary>
        /// Always flips the flag and negates horizontal motion. Vertical velocity and acceleration
        /// are negated only when the player is not gliding, so a glide keeps its vertical motion
        /// across the flip.
        /// </summary>
        public void InvertGravity()
        {
            Sound.GravityInvert.Play();
            gravityInvert = !gravityInvert;
            velocity.X = -velocity.X;
            acceleration.X = -acceleration.X;
            if(!isGliding)
            {
                velocity.Y = -velocity.Y;
                acceleration.Y = -acceleration.Y;
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            glowEffect.Draw(spriteBatch);

            if (gravityInvert)
                sprite.orientation = (float)Math.PI;
            else
                sprite.orientation = 0;

            // A dead player shows frame 34 when landed and frame 33 in the air, and nothing else
            // is drawn.
            if (IsDead())
            {
                if(landing)
                {
                    sprite.Draw(spriteBatch, position, 34, lookLeft ? SpriteEffects.FlipHorizontally : SpriteEffects.None);
                    return;
                }
                else
                {
                    sprite.Draw(spriteBatch, position, 33, lookLeft ? SpriteEffects.FlipHorizontally : SpriteEffects.None);
                    return;
                }
            }

            // The attack pose takes priority over ladder and movement frames.
            if (attackInterval > 0)
            {
                if(throwShuriken)
                    shurikenAnime.Draw(spriteBatch, position, lookLeft ? SpriteEffects.FlipHorizontally : SpriteEffects.None);

                if (useNinjaSword)
                {
                    swordSwingAnime.Draw(spriteBatch, position, lookLeft ? SpriteEffects.FlipHorizontally : SpriteEffects.None);
                }
            }
            else if(climbingLadder)
            {
                // On a ladder, the climbing animation plays while walking, and frame 18 is held
                // otherwise.
                if(walking)
                    climbingAnime.Draw(spriteBatch, position, lookLeft ? SpriteEffects.FlipHorizontally : SpriteEffects.None);
                if(!walking)
                    sprite.Draw(spriteBatch, position, 18, lookLeft ? SpriteEffects.FlipHorizontally : SpriteEffects.None);
            }
            else
            {
                // In the air and not gliding, a player rising or vertically still shows frame 1.
                // Falling against a wall shows frame 8, mirrored for the right wall, and falling
                // freely shows frame 2. Falling means positive Y velocity, or negative Y velocity
                // under inverted gravity.
                if (isGliding == false && landing == false && canLeftWallkick)
                {
                    if (!gravityInvert ? velocity.Y > 0 : velocity.Y < 0)
                        sprite.Draw(spriteBatch, position, 8, SpriteEffects.None);
                }
                if (isGliding == false && landing == false && canRightWallkick)
                {
                    if (!gravityInvert ? velocity.Y > 0 : velocity.Y < 0)
                        sprite.Draw(spriteBatch, position, 8, SpriteEffects.FlipHorizontally);
                }
                if (isGliding == false && landing == false)
                {
                    if (!gravityInvert ? velocity.Y <= 0 : velocity.Y >= 0)
                        sprite.Draw(spriteBatch, position, 1, lookLeft ? SpriteEffects.FlipHorizontally : SpriteEffects.None);
                }
                if (isGliding == false && landing == false && canLeftWallkick == false && canRightWallkick == false)
                {
                    if (!gravityInvert ? velocity.Y > 0 : velocity.Y < 0)
                        sprite.Draw(spriteBatch, position, 2, lookLeft ? SpriteEffects.FlipHorizontally : SpriteEffects.None);
                }
                if(isGliding && landing == false)
                {
                    sprite.Draw(spriteBatch, position, 32, lookLeft ? SpriteEffects.FlipHorizontally : SpriteEffects.None);
                }
                // On the ground while sliding, frame 10 is shown when speed relative to the ground
                // exceeds slideLimit. At lower speeds the crawl animation plays if walking, and
                // frame 11 is shown if not. Because the speed is measured relative to
                // landVelocity, riding a moving platform does not by itself count as fast.
                if (landing == true && sliding == true && Math.Abs(velocity.X - landVelocity.X) > param.slideLimit)
                {
                    sprite.Draw(spriteBatch, position, 10, lookLeft ? SpriteEffects.FlipHorizontally : SpriteEffects.None);
                }
                if (landing == true && sliding == true && Math.Abs(velocity.X - landVelocity.X) <= param.slideLimit && walking == false)
                {
                    sprite.Draw(spriteBatch, position, 11, lookLeft ? SpriteEffects.FlipHorizontally : SpriteEffects.None);
                }
                if (landing == true && sliding == true && Math.Abs(velocity.X - landVelocity.X) <= param.slideLimit && walking == true)
                {
                    crawlingAnime.Draw(spriteBatch, position, lookLeft ? SpriteEffects.FlipHorizontally : SpriteEffects.None);
                }
                // On the ground and not sliding, frame 0 is shown when standing still and the walk
                // animation plays when walking.
                if (landing == true && sliding == false && walking == false)
                {
                        sprite.Draw(spriteBatch, position, 0, lookLeft ? SpriteEffects.FlipHorizontally : SpriteEffects.None);
                }
                if (landing == true && sliding == false && walking == true)
                {
                    walkAnime.Draw(spriteBatch, position, lookLeft ? SpriteEffects.FlipHorizontally : SpriteEffects.None);
                }
            }
        }
    }
}
