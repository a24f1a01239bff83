/*
 * Turns keyboard and touch input into player movement each frame. Update first handles the
 * goal-advance input, the gravity reset, grabbing a ladder and the attack countdown. It then
 * snapshots the player's state flags and, only while no attack is running, calls the handlers for
 * ground, air, wall, slide, crawl, ladder and hook swing. Item use (a sword tap, or a shuriken or
 * hook flick) is read in ProcessUseItem, but Update spawns a shuriken only later, halfway through
 * the throw interval, from the flick vector stored in a field. After the handlers, Update clears
 * the ladder and slide flags that no longer apply.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using SharedProject1.game_parameter;
using Input = SharedProject1.input;
using SharedProject1.stage_event;
using SharedProject1.entity.mover.item;
using SharedProject1.entity.mover.item.magic;
using SharedProject1.ui;
using SharedProject1.entity.mover.player;
using SharedProject1.util;
using Sound = SharedProject1.sound;

namespace SharedProject1.entity.mover.ai
{
    class AIMoveByTouch : AI
    {
        private Player player;
        public static bool isGravityNormal { get; set; }

        public readonly float SLIDE_LIMIT;
        public readonly float SLIDE_MAX;
        public readonly float WALK_MAX;
        public readonly float CRAWL_MAX;
        public readonly float FALL_MAX;
        public readonly float FALL_MAX_ON_WALL;
        public readonly float CLIMB_MAX;
        public readonly float JUMP_SPEED;
        public readonly float JUMP_SPEED_ON_LADDER;
        public readonly float JUMP_SPEED_ON_WALL;

        public readonly float WALK_ACCELERATION;
        public readonly float ACCELERATION_IN_AIR;
        public readonly float SWING_ACCELERATION = 2f;
        public readonly float FLOOR_REDUCTION;
        public readonly float AIR_REDUCTION;
        public readonly float LADDER_REDUCTION;
        public readonly float ATTACK_REDUCTION;

        public readonly float THROW_SHURIKEN;
        public readonly float SWING_NINJA_SWORD;

        /// <summary>
        /// Direction of the last item flick. It is kept across frames because Update creates the
        /// shuriken several frames after the flick that chose its direction.
        /// </summary>
        private Vector2 FlickVector;
        /// <summary>
        /// Set once the current throw has spawned its shuriken, so it is not spawned again before
        /// throwShuriken clears.
        /// </summary>
        private bool alreadyThrowShuriken;

        /// <summary>
        /// Latches for swing pumping: a direction accelerates only on the first frame it is held
        /// after neutral or after the opposite direction. canJump likewise makes hook release fire
        /// on new vertical input rather than held input.
        /// </summary>
        private bool canLeftSwing;
        private bool canRightSwing;
        private bool canJump;

        /// <summary>
        /// Copies the tuning values from GameParameter.Player into readonly floats once, so later
        /// changes to those parameters do not reach an existing instance.
        /// </summary>
        public AIMoveByTouch(Player player)
            : base(player)
        {
            this.player = player;
            PlayerParameter param = GameParameter.Player;
            SLIDE_LIMIT = param.slideLimit;
            SLIDE_MAX = param.slideMax;
            WALK_MAX = param.walkMax;
            CRAWL_MAX = param.crawlMax;
            FALL_MAX = param.fallMax;
            FALL_MAX_ON_WALL = param.fallMaxOnWall;
            CLIMB_MAX = param.climbMax;
            JUMP_SPEED = param.jumpSpeed;
            JUMP_SPEED_ON_LADDER = param.jumpSpeedOnLadder;
            JUMP_SPEED_ON_WALL = param.jumpSpeedOnWall;

            WALK_ACCELERATION = param.walkAcceleration;
            ACCELERATION_IN_AIR = param.accelerationInAir;
            FLOOR_REDUCTION = param.floorReduction;
            AIR_REDUCTION = param.airReduction;
            LADDER_REDUCTION = param.ladderReduction;
            ATTACK_REDUCTION = param.attackReduction;

            THROW_SHURIKEN = param.shuriken.throwInterval;
            SWING_NINJA_SWORD = param.sword.swingInterval;
        }
        public override void Update()
        {
            // Once the goal has been reached, the Z key or an active move touch (moveId other than
            // -1) advances the event stack.
            if (Input.Input.WasKeyPressed(Keys.Z) || Input.Input.CurrentUI.moveId != -1)
            {
                if (this.player.hitGoal && this.player.canMove)
                {
                    EventManager.PushPlayingEvent();
                    // Pops events until one that is a StageEvent or TutorialEvent has itself been
                    // popped. Whatever is then on top of the stack is what PlayStackTopEvent
                    // plays.
                    for (Event popped = EventManager.PopEvent(); !(popped is StageEvent) && !(popped is TutorialEvent); popped = EventManager.PopEvent()) { }
                    EventManager.PlayStackTopEvent();
                }
            }

            // Vertical acceleration is reset to gravity every frame. The ladder and swing handlers
            // below overwrite it, so this reset must come before them.
            player.acceleration.Y = mover.GRAVITY;
            // Releasing the move touch while overlapping a ladder starts climbing. The sound plays
            // only on the frame climbing begins, not on every release.
            if (Input.Input.touches.ContainsKey(Input.Input.CurrentUI.moveId) && Input.Input.touches[Input.Input.CurrentUI.moveId].State == Input.Input.TouchState.End && player.canMove && player.hitLadder)
            {
                if (!player.climbingLadder)
                {
                    Sound.Sound.LadderClimb.Play();
                }
                player.climbingLadder = true;
            }

            // While an attack runs, the countdown drops by PlaySpeed each frame and horizontal
            // speed is pulled toward landVelocity by ATTACK_REDUCTION.
            if (player.attackInterval > 0f)
            {
                player.attackInterval -= Entity.PlaySpeed;
                player.velocity = ReduceSpeed(new Vector2(ATTACK_REDUCTION, 0));
            }
            else if (player.attackInterval <= 0f)
            {
                // The flags are cleared only on a frame that starts with the countdown at zero or
                // below. A countdown that overshoots, e.g. 0.5 - 1 = -0.5, is clamped to 0 here,
                // so the state handlers, which need exactly 0, resume one frame later.
                player.attackInterval = 0f;
                player.throwShuriken = false;
                player.useNinjaSword = false;
            }

            // A throw counts down from THROW_SHURIKEN and spawns its projectile once half of it
            // has elapsed, e.g. at 10 or less for an interval of 20. The projectile is aimed with
            // the stored FlickVector, and nothing is spawned while a previous shuriken still
            // exists.
            if (player.throwShuriken && player.attackInterval <= THROW_SHURIKEN / 2f && !alreadyThrowShuriken)
            {
                if (player.shuriken == null)
                {
                    player.shuriken = new Shuriken(stage, player, player.position, FlickVector);
                    player.AddEntity(player.shuriken);
                    alreadyThrowShuriken = true;
                }
            }

            // Re-arms spawning for the next throw only after the throw state has ended.
            if (!player.throwShuriken)
            {
                alreadyThrowShuriken = false;
            }

            // State is snapshotted before the handlers run. A flag that a handler changes this
            // frame, such as sliding, therefore does not change which other handlers run until the
            // next frame.
            bool landing = player.landing;
            bool touchingWall = player.canLeftWallkick || player.canRightWallkick;
            bool sliding = player.sliding;
            bool dead = player.IsDead();
            bool hangOnHook = player.hook != null && player.hook.HangOnHook;
            bool hitLadder = player.hitLadder;
            bool climbingLadder = player.climbingLadder;
            // Speed here is measured against landVelocity, just as every speed limit set below is.
            bool fasterThanSlideLimit = Math.Abs(player.velocity.X - player.landVelocity.X) > SLIDE_LIMIT;

            // The handlers are separate ifs, not a chain, so more than one can run in a frame. For
            // example, the ground and ladder handlers both run when the player is landed, not
            // sliding and climbing a ladder, and the later handler's writes win.
            if (player.attackInterval == 0f)
            {
                if (player.canMove)
                    ProcessUseItem();

                if (landing && !sliding)
                {
                    ProcessMovingOnLand();
                }
                if (!landing && !touchingWall && !sliding && !hangOnHook)
                {
                    ProcessMovingInTheAir();
                }
                if (!dead && !landing && touchingWall && !sliding && !hangOnHook)
                {
                    ProcessWallKick();
                }
                if (!dead && landing && sliding && fasterThanSlideLimit)
                {
                    ProcessSliding();
                }
                if (!dead && landing && sliding && !fasterThanSlideLimit)
                {
                    ProcessCrawling();
                }
                if (!dead && !sliding && hitLadder && climbingLadder)
                {
                    ProcessClimbingTheLadder();
                }
                // ProcessUseItem may have released the hook this frame.
                if (!dead && !landing && !touchingWall && !sliding && hangOnHook && player.hook != null)
                {
                    ProcessSwinging();
                }
            }


            // The hook sets the player's position to its tip only when the snapshot shows the
            // player neither landing nor touching a wall, and hitHead is false.
            if (player.hook != null)
            {
                player.hook.SetPayerPositionToTip = !(landing | touchingWall) && !player.hitHead;
            }
            // Leaving the ladder ends climbing even when canMove is false.
            if (!hitLadder)
            {
                player.climbingLadder = false;
            }
            // A slide cannot continue in the air or on a ladder. This check uses the snapshot
            // values, not flags the handlers changed this frame.
            if (!landing || climbingLadder)
            {
                player.sliding = false;
            }
        }
        private void ProcessNone()
        {

        }
        /// <summary>
        /// Snaps a vector to one of eight directions while keeping its length. The loop tests the
        /// seven π/4-wide sectors from -7π/8 to 7π/8 and moves the angle to the sector's centre;
        /// any angle outside them, near ±π, becomes π. For example, an angle of 0.5 rad lies in
        /// [π/8, 3π/8) and becomes π/4. A zero vector has Atan2 0, so it stays zero.
        /// </summary>
        private Vector2 convertVector(Vector2 vec)
        {
            bool convert = false;
            float len = vec.Length();
            float angle = (float)Math.Atan2(vec.Y, vec.X);
            float step = MathHelper.Pi;
            for (float a = -7*step / 8; a < 7*step / 8; a += step / 4)
            {
                if (a <= angle && angle < a + step / 4)
                {
                    angle = a + step / 8;
                    convert = true;
                    break;
                }
            }
            if (!convert)
            {
                angle = (float)Math.PI;
            }
            return new Vector2(len * (float)Math.Cos(angle), len * (float)Math.Sin(angle));
        }
        /// <summary>
        /// A release counts as an attack when the attack touch ends with its newest position still
        /// on the attack button and the same release does not qualify as item use. A missing GameUI
        /// or attack touch means no attack.
        /// </summary>
        private bool InputIsAttack()
        {
            GameUI ui = Input.Input.CurrentUI as GameUI;
            if (ui == null || !Input.Input.touches.ContainsKey(ui.attackId))
            {
                return false;
            }
            if (InputIsUseItem())
            {
                return false;
            }
            return Input.Input.touches[ui.attackId].State == Input.Input.TouchState.End && ui.AttackButton.IsPressed(Input.Input.touches[ui.attackId].Positions[0]);
        }
        /// <summary>
        /// Item use is a release of the attack touch off the attack button (a flick), or a release
        /// anywhere while in scroll mode with a published scroll. InputIsAttack defers to this
        /// check, so the scroll case wins even on the button.
        /// </summary>
        private bool InputIsUseItem()
        {
            GameUI ui = Input.Input.CurrentUI as GameUI;
            if (ui == null || !Input.Input.touches.ContainsKey(ui.attackId))
            {
                return false;
            }
            if (Input.Input.touches[ui.attackId].State == Input.Input.TouchState.End && ui.attackMode == GameUI.AttackMode.Scroll && ui.scrollMagic.isScrollPublished)
            {
                return true;
            }
            return Input.Input.touches[ui.attackId].State == Input.Input.TouchState.End && !ui.AttackButton.IsPressed(Input.Input.touches[ui.attackId].Positions[0]);
        }
        /// <summary>
        /// A release either swings the sword or uses the active flick item, never both, because
        /// InputIsAttack excludes item use. Afterwards the hook is kept in step with the UI's
        /// attack mode and the rope input.
        /// </summary>
        private void ProcessUseItem()
        {
            GameUI ui = Input.Input.CurrentUI as GameUI;
            if(InputIsAttack() && player.canMove)
            {
                ItemManager.TapItem item = ItemManager.ActiveTapItem;
                if(item == ItemManager.TapItem.NinjaSword)
                {
                    // A new swing starts only when no sword entity exists. It sets the attack
                    // countdown and clears the UI's move direction.
                    if(player.sword == null)
                    {
                        player.useNinjaSword = true;
                        player.attackInterval = SWING_NINJA_SWORD;
                        player.sword = new NinjaSword(stage, player, player.NextSwingType);
                        player.AddEntity(player.sword);
                        if (ui != null)
                            ui.moveDirection = Vector2.Zero;
                    }
                }
            }
            if(InputIsUseItem() && player.canMove)
            {
                // The flick direction is the newest touch position minus the one MOUSE_DELAY_FRAME
                // - 1 samples back, scaled to length 5.7 and snapped to eight directions. A touch
                // that did not move keeps a zero vector.
                FlickVector = Input.Input.CurrentUI as GameUI != null && Input.Input.touches.ContainsKey(ui.attackId) ? Input.Input.touches[ui.attackId].Positions[0] - Input.Input.touches[ui.attackId].Positions[Input.Input.MOUSE_DELAY_FRAME - 1] : Vector2.Zero;
                if (FlickVector != Vector2.Zero) FlickVector *= 5.7f / FlickVector.Length();
                FlickVector = convertVector(FlickVector);
                // Inverted gravity negates the snapped flick, so a shuriken or hook flies opposite
                // to the finger's motion.
                if (player.gravityInvert)
                    FlickVector = -FlickVector;
                ItemManager.FlickItem item = ItemManager.ActiveFlickItem;
                switch(item)
                {
                    // This case only starts the throw countdown; Update creates the projectile
                    // later.
                    case ItemManager.FlickItem.Shuriken:
                        if (player.shuriken == null)
                        {
                            player.throwShuriken = true;
                            player.attackInterval = THROW_SHURIKEN;
                        }
                        break;
                    case ItemManager.FlickItem.GrapplingHook:
                        // A hook needs no existing hook plus the weapon-pickup flag. It launches
                        // with the snapped flick as its velocity, of length 5.7 unless the touch
                        // did not move.
                        if (player.hook == null && GameData.Instance.ItemWeaponPickedUp)
                        {
                            player.hook = new GrapplingHook(stage, player);
                            player.hook.velocity = FlickVector;
                            player.AddEntity(player.hook);
                        }
                        break;
                }
            }

            // Switching the UI away from Hook mode drops any live hook at once by expiring it.
            if (ui != null && ui.attackMode != GameUI.AttackMode.Hook && player.hook != null)
            {
                player.hook.isExpired = true;
                player.hook = null;
            }

            if (player.hook != null)
            {
                // stretchedRope keeps last frame's stretchRope before that value is recomputed.
                // The rope stops stretching while C is held or a move touch exists, and it
                // stretches otherwise, including whenever canMove is false.
                player.hook.stretchedRope = player.hook.stretchRope;
                if ((Input.Input.IsKeyPressed(Keys.C) || (Input.Input.CurrentUI as GameUI != null && Input.Input.touches.ContainsKey(ui.moveId))) && player.canMove)
                {
                    player.hook.stretchRope = false;
                }
                else
                {
                    player.hook.stretchRope = true;
                }
            }
        }
        /// <summary>
        /// Moves each axis of the player's velocity toward landVelocity by accel times PlaySpeed
        /// without passing it, and returns the result for the caller to assign. E.g. X = 3, land 1,
        /// accel 0.5 and PlaySpeed 1 give 2.5; from 1.2 the result is max(0.7, 1) = 1. An axis
        /// already equal, or with zero accel, is left unchanged.
        /// </summary>
        private Vector2 ReduceSpeed(Vector2 accel)
        {
            Vector2 velocity = player.velocity;
            if (player.velocity.X < player.landVelocity.X)
            {
                velocity.X = Math.Min(player.velocity.X + accel.X * Entity.PlaySpeed, player.landVelocity.X);
            }
            else if (player.velocity.X > player.landVelocity.X)
            {
                velocity.X = Math.Max(player.velocity.X - accel.X * Entity.PlaySpeed, player.landVelocity.X);
            }
            if (player.velocity.Y < player.landVelocity.Y)
            {
                velocity.Y = Math.Min(player.velocity.Y + accel.Y * Entity.PlaySpeed, player.landVelocity.Y);
            }
            else if (player.velocity.Y > player.landVelocity.Y)
            {
                velocity.Y = Math.Max(player.velocity.Y - accel.Y * Entity.PlaySpeed, player.landVelocity.Y);
            }
            return velocity;
        }

        /// <summary>
        /// Ground control: the key and swipe X inputs are summed into walking acceleration, and
        /// with no input the player brakes with FLOOR_REDUCTION. Jumps and slides start only on the
        /// frame vertical input begins (last frame's Y was near 0), so holding a direction does not
        /// repeat them.
        /// </summary>
        private void ProcessMovingOnLand()
        {
            float inputDirection = Input.Input.GetMovementDirection().X + Input.Input.GetMovementDirectionBySwipe().X;
            if (!player.canMove)
            {
                inputDirection = 0;
            }
            player.acceleration.X = inputDirection * WALK_ACCELERATION;
            if (inputDirection < 0)
            {
                player.lookLeft = true;
                player.walking = true;
            }
            else if (inputDirection > 0)
            {
                player.lookLeft = false;
                player.walking = true;
            }
            else
            {
                player.walking = false;
                player.velocity = ReduceSpeed(new Vector2(FLOOR_REDUCTION, 0));
            }

            // A jump needs negative Y this frame after a neutral Y last frame, and none happens
            // while climbing. A held horizontal direction sets full walk speed relative to
            // landVelocity at once.
            if (Input.Input.GetMovementDirection().Y < 0
                && Input.Input.GetLastMovementDirection().Y < 0.01f
                && Input.Input.GetLastMovementDirection().Y > -0.01f
                && player.canMove
                && !player.climbingLadder)
            {
                player.velocity.Y = JUMP_SPEED;
                Sound.Sound.Jump.Play();
                if (Input.Input.GetMovementDirection().X < 0)
                {
                    player.velocity.X = -WALK_MAX + player.landVelocity.X;
                }
                else if (Input.Input.GetMovementDirection().X > 0)
                {
                    player.velocity.X = WALK_MAX + player.landVelocity.X;
                }
            }
            else if (Input.Input.GetMovementDirection().Y > 0
                && Input.Input.GetLastMovementDirection().Y == 0 && player.canMove)
            {
                // A slide starts when positive Y begins this frame. With no horizontal input the
                // player just stops relative to landVelocity, and no slide sound plays.
                player.sliding = true;
                if (Input.Input.GetMovementDirection().X < 0)
                {
                    player.velocity.X = -SLIDE_MAX + player.landVelocity.X;
                    Sound.Sound.Slide.Play();
                }
                else if (Input.Input.GetMovementDirection().X > 0)
                {
                    player.velocity.X = SLIDE_MAX + player.landVelocity.X;
                    Sound.Sound.Slide.Play();
                }
                else
                {
                    player.velocity.X = player.landVelocity.X;
                }
            }
            // Limits are offsets from landVelocity: with WALK_MAX 2 and landVelocity.X 1, the X
            // range is [-1, 3]. The Y range runs from JUMP_SPEED to FALL_MAX in the same way.
            if (!player.sliding)
            {
                player.maximumVelocity.X = WALK_MAX + player.landVelocity.X;
                player.minimumVelocity.X = -WALK_MAX + player.landVelocity.X;
            }
            else
            {
                player.maximumVelocity.X = SLIDE_MAX + player.landVelocity.X;
                player.minimumVelocity.X = -SLIDE_MAX + player.landVelocity.X;
            }
            player.maximumVelocity.Y = FALL_MAX + player.landVelocity.Y;
            player.minimumVelocity.Y = JUMP_SPEED + player.landVelocity.Y;
        }
        /// <summary>
        /// Air control uses ACCELERATION_IN_AIR and AIR_REDUCTION, and its limits are absolute
        /// rather than offset by landVelocity. A new positive Y input after neutral sets vertical
        /// speed straight to FALL_MAX.
        /// </summary>
        private void ProcessMovingInTheAir()
        {
            float inputDirection = Input.Input.GetMovementDirection().X + Input.Input.GetMovementDirectionBySwipe().X;
            if (!player.canMove)
            {
                inputDirection = 0;
            }
            player.acceleration.X = inputDirection * ACCELERATION_IN_AIR;
            if (inputDirection < 0)
            {
                player.lookLeft = true;
                player.walking = true;
            }
            else if (inputDirection > 0)
            {
                player.lookLeft = false;
                player.walking = true;
            }
            else
            {
                player.walking = false;
                player.velocity = ReduceSpeed(new Vector2(AIR_REDUCTION, 0));
            }
            if (Input.Input.GetMovementDirection().Y > 0
               && Input.Input.GetLastMovementDirection().Y < 0.01f
                && Input.Input.GetLastMovementDirection().Y > -0.01f && player.canMove)
            {
                player.velocity.Y = FALL_MAX;
            }
            player.maximumVelocity.X = WALK_MAX;
            player.minimumVelocity.X = -WALK_MAX;
            player.maximumVelocity.Y = FALL_MAX;
            player.minimumVelocity.Y = JUMP_SPEED;
        }
        /// <summary>
        /// On a wall, horizontal speed is zeroed unless a permitted kick sets it to WALK_MAX: left
        /// input needs canRightWallkick and right input needs canLeftWallkick. Only such a kick,
        /// while the glider magic is inactive, lets negative Y input set JUMP_SPEED_ON_WALL.
        /// </summary>
        private void ProcessWallKick()
        {
            player.acceleration.X = 0f;
            player.velocity.X = 0f;
            if (Input.Input.GetMovementDirection().X < 0 && player.canRightWallkick && player.canMove)
            {
                player.velocity.X = -WALK_MAX;
            }
            else if (Input.Input.GetMovementDirection().X > 0 && player.canLeftWallkick && player.canMove)
            {
                player.velocity.X = WALK_MAX;
            }
            // The kick is detected from the velocity just set rather than from the input, with a
            // small tolerance around zero.
            bool wallkick = player.velocity.X > 0.001f || player.velocity.X < -0.001f;

            bool gliding = player.magicManager.IsActive(MagicManager.MagicType.GLIDER);

            if (wallkick && !gliding && Input.Input.GetMovementDirection().Y < 0 && player.canMove)
            {
                player.velocity.Y = JUMP_SPEED_ON_WALL;
                Sound.Sound.Jump.Play();
            }
            // While velocity.Y is positive, facing follows the wall flags; if both flags are set,
            // canRightWallkick wins because it is checked last. Otherwise a positive Y input sets
            // FALL_MAX.
            if (player.velocity.Y > 0)
            {
                if (player.canLeftWallkick)
                {
                    player.lookLeft = false;
                }
                if (player.canRightWallkick)
                {
                    player.lookLeft = true;
                }
            }
            else if (Input.Input.GetMovementDirection().Y > 0 && player.canMove)
            {
                player.velocity.Y = FALL_MAX;
            }
            player.maximumVelocity.X = WALK_MAX + player.landVelocity.X;
            player.minimumVelocity.X = -WALK_MAX + player.landVelocity.X;
            // Fall speed on a wall is capped by FALL_MAX_ON_WALL instead of FALL_MAX.
            player.maximumVelocity.Y = FALL_MAX_ON_WALL + player.landVelocity.Y;
            player.minimumVelocity.Y = JUMP_SPEED + player.landVelocity.Y;
        }
        /// <summary>
        /// Fast slide: a fixed 0.2 acceleration points toward landVelocity.X (-0.2 when the speeds
        /// are equal), so the slide decays until Update's fasterThanSlideLimit check hands over to
        /// crawling. New positive Y input stops the slide relative to the ground. New negative Y
        /// input ends the slide, keeping horizontal speed only if X input is held.
        /// </summary>
        private void ProcessSliding()
        {
            player.acceleration.X = player.velocity.X < player.landVelocity.X ? 0.2f : -0.2f;
            if (Input.Input.GetMovementDirection().Y > 0
                && Input.Input.GetLastMovementDirection().Y == 0 && player.canMove)
            {
                player.velocity.X = player.landVelocity.X;
            }
            else if (Input.Input.GetMovementDirection().Y < 0
                && Input.Input.GetLastMovementDirection().Y == 0 && player.canMove)
            {
                player.sliding = false;
                if (Input.Input.GetMovementDirection().X == 0)
                {
                    player.velocity.X = player.landVelocity.X;
                }
            }
            player.maximumVelocity.X = SLIDE_MAX + player.landVelocity.X;
            player.minimumVelocity.X = -SLIDE_MAX + player.landVelocity.X;
            player.maximumVelocity.Y = FALL_MAX + player.landVelocity.Y;
            player.minimumVelocity.Y = JUMP_SPEED + player.landVelocity.Y;
        }
        /// <summary>
        /// Swing pumping: a horizontal direction gives acceleration (±1, 0.5) only on its first
        /// frame after neutral or the opposite direction, so holding right gives X = 1 on frame 1
        /// and X = 0 on frame 2. Any clear vertical input releases the hook while canJump is set.
        /// Negative Y input also jumps at JUMP_SPEED and clears canJump, which re-arms once
        /// vertical input is neutral again.
        /// </summary>
        private void ProcessSwinging()
        {
            float inputDirection = Input.Input.GetMovementDirection().X + Input.Input.GetMovementDirectionBySwipe().X;
            if (!player.canMove)
            {
                inputDirection = 0;
            }

            player.acceleration.X = 0f;

            if (inputDirection > 0)
            {
                if (canRightSwing)
                {
                    player.acceleration.X = 1f;
                    player.acceleration.Y = 0.5f;
                }

                canRightSwing = false;
                canLeftSwing = true;
            }
            else if (inputDirection < 0)
            {
                if (canLeftSwing)
                {
                    player.acceleration.X = -1f;
                    player.acceleration.Y = 0.5f;
                }

                canLeftSwing = false;
                canRightSwing = true;
            }
            else
            {
                canLeftSwing  = canRightSwing = true;
            }

            if ((Input.Input.GetMovementDirection().Y > 0.01f || Input.Input.GetMovementDirection().Y < -0.01f) && player.canMove)
            {
                if (canJump)
                {
                    player.hook.isExpired = true;
                    player.hook = null;
                    if (Input.Input.GetMovementDirection().Y < 0)
                    {
                        player.velocity.Y = JUMP_SPEED;
                        canJump = false;
                    }
                }
            }
            else
            {
                canJump = true;
            }


            // Swing speed is limited by SLIDE_MAX horizontally rather than WALK_MAX.
            player.maximumVelocity.X = SLIDE_MAX + player.landVelocity.X;
            player.minimumVelocity.X = -SLIDE_MAX + player.landVelocity.X;
            player.maximumVelocity.Y = FALL_MAX + player.landVelocity.Y;
            player.minimumVelocity.Y = JUMP_SPEED + player.landVelocity.Y;
        }
        /// <summary>
        /// Slow slide (below SLIDE_LIMIT): moves like walking but is capped at CRAWL_MAX while
        /// sliding. New negative Y input ends the crawl, giving walk speed toward a held direction,
        /// or ground speed if none is held. In that case the X limits are not set here this frame.
        /// </summary>
        private void ProcessCrawling()
        {
            float inputDirection = Input.Input.GetMovementDirection().X + Input.Input.GetMovementDirectionBySwipe().X;
            if (!player.canMove)
            {
                inputDirection = 0;
            }
            player.acceleration.X = inputDirection * WALK_ACCELERATION;
            if (inputDirection < 0)
            {
                player.lookLeft = true;
                player.walking = true;
            }
            else if (inputDirection > 0)
            {
                player.lookLeft = false;
                player.walking = true;
            }
            else
            {
                player.walking = false;
                player.velocity = ReduceSpeed(new Vector2(FLOOR_REDUCTION, 0));
            }

            if (Input.Input.GetMovementDirection().Y < 0
                && Input.Input.GetLastMovementDirection().Y == 0 && player.canMove)
            {
                player.sliding = false;
                if (Input.Input.GetMovementDirection().X < 0)
                {
                    player.velocity.X = -WALK_MAX + player.landVelocity.X;
                }
                else if (Input.Input.GetMovementDirection().X > 0)
                {
                    player.velocity.X = WALK_MAX + player.landVelocity.X;
                }
                else
                {
                    player.velocity.X = player.landVelocity.X;
                }
            }
            if (player.sliding)
            {
                player.maximumVelocity.X = CRAWL_MAX + player.landVelocity.X;
                player.minimumVelocity.X = -CRAWL_MAX + player.landVelocity.X;
            }
            player.maximumVelocity.Y = FALL_MAX + player.landVelocity.Y;
            player.minimumVelocity.Y = JUMP_SPEED + player.landVelocity.Y;
        }
        /// <summary>
        /// Ladder climbing: any glide is ended, vertical key plus swipe input becomes Y
        /// acceleration directly, and horizontal motion is zeroed. With no vertical input, Y speed
        /// decays by LADDER_REDUCTION. A clear horizontal key input jumps off: climbing ends, X
        /// speed becomes the input times WALK_MAX, and positive or negative Y input picks a drop at
        /// FALL_MAX or a jump at JUMP_SPEED_ON_LADDER.
        /// </summary>
        private void ProcessClimbingTheLadder()
        {
            if (player.isGliding)
            {
                player.endGliding = true;
            }

            float inputDirection = Input.Input.GetMovementDirection().Y + Input.Input.GetMovementDirectionBySwipe().Y;
            if (!player.canMove)
            {
                inputDirection = 0;
            }
            player.acceleration.Y = inputDirection;

            player.acceleration.X = 0f;
            player.velocity.X = 0f;
            if (inputDirection < 0f)
            {
                player.walking = true;
                player.climbUp = true;
            }
            else if (inputDirection > 0f)
            {
                player.walking = true;
                player.climbUp = false;
            }
            else
            {
                player.walking = false;
                player.velocity = ReduceSpeed(new Vector2(0f, LADDER_REDUCTION));
            }

            if (Input.Input.GetMovementDirection().X > 0.01f || Input.Input.GetMovementDirection().X < -0.01f)
            {
                if (player.canMove)
                {
                    player.climbingLadder = false;
                    player.velocity.X = Input.Input.GetMovementDirection().X * WALK_MAX;
                    if (Input.Input.GetMovementDirection().Y > 0)
                    {
                        player.velocity.Y = FALL_MAX;
                    }
                    else if (Input.Input.GetMovementDirection().Y < 0)
                    {
                        player.velocity.Y = JUMP_SPEED_ON_LADDER;
                        Sound.Sound.Jump.Play();
                    }
                }
            }
            // Y limits use CLIMB_MAX only while still on the ladder, so after jumping off, the
            // limits set earlier this frame remain.
            if (player.climbingLadder)
            {
                player.maximumVelocity.Y = CLIMB_MAX + player.landVelocity.Y;
                player.minimumVelocity.Y = -CLIMB_MAX + player.landVelocity.Y;
            }
            player.maximumVelocity.X = WALK_MAX + player.landVelocity.X;
            player.minimumVelocity.X = -WALK_MAX + player.landVelocity.X;
        }
    }
}
