/*
 * Turns touch and keyboard input into in-game controls, and draws the on-screen controls, status
 * popups and magic icons. Each frame Update frees touch ids that have ended and gives each new
 * touch to the attack, slow, change or menu button, or else to movement. It then calls that
 * button's begin, press or end handler, or reads a movement swipe when the touch ends.
 * setItemManager switches between shuriken, hook and scroll modes and also writes the static
 * active items on ItemManager. Draw reads state that Update and outside code set, such as the
 * magic-icon flags, bar timers and the stop-time coefficient.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.sound;
using SharedProject1.graphics;
using SharedProject1.entity.mover.item.magic;
using SharedProject1.entity.mover.item;
using SharedProject1.entity;
using SharedProject1.input;
using SharedProject1.util;
using Microsoft.Xna.Framework.Input;

using TouchState = SharedProject1.input.Input.TouchState;
using FlickItem = SharedProject1.entity.mover.item.ItemManager.FlickItem;
using MagicType = SharedProject1.entity.mover.item.magic.MagicManager.MagicType;

namespace SharedProject1.ui
{
    /// <summary>
    /// Concrete touch UI for gameplay. The queries that return movement, mouse position and clicks
    /// read the touch whose id is held in moveId.
    /// </summary>
    class GameUI : UI
    {
        public VirtualButton AttackButton;
        public VirtualButton SlowButton;
        public VirtualButton ChangeButton;
        public VirtualButton MenuButton;
        private VectorArrow VectorArrow;
        /// <summary>
        /// Snapped swipe angle in radians, negated from convertAngle's result; passed to
        /// VectorArrow.Draw each frame.
        /// </summary>
        private float VectorArrowAngle;
        public int StageNumber { get; private set; }
        /// <summary>
        /// Copied from moveDirection at the start of each Update, so it holds the value from the
        /// previous frame.
        /// </summary>
        private Vector2 lastMoveDirection;
        /// <summary>
        /// Each component is -1, 0 or 1 and comes from the eight-way swipe sectors. Within this
        /// class it is reset to zero only while a movement touch is in its Begin or OnTouch state,
        /// so it keeps the last swipe's value between touches.
        /// </summary>
        public Vector2 moveDirection;
        /// <summary>
        /// Touch ids claimed by each button, with -1 meaning no touch is claimed. Update frees an
        /// id once its touch is no longer in Input.touches.
        /// </summary>
        public int attackId;
        public int menuId;
        public int changeId;
        public int slowId;
        public int PlayerHP;
        public int PlayerMP;
        public int HPBarDrawTime;
        public int MPBarDrawTime;
        public bool shouldNinjaUIDraw;
        public ScrollMagic scrollMagic;
        public bool useScrollMagic { get; private set; }
        public AttackMode attackMode;
        /// <summary>
        /// Side of the square menu button, one twentieth of the screen width.
        /// </summary>
        private int menuUISize;
        /// <summary>
        /// Draw requests for the four magic icon slots. DrawMagicIcons clears every flag after
        /// drawing, so they must be set again before each Draw.
        /// </summary>
        public bool[] ShouldDrawMagicIcons = new bool[4];

        private ScrollPoint[] ScrollPoint = new ScrollPoint[8];


        /// <summary>
        /// Frame counter for the change button's pop-in animation: -1 when idle, and 0 to 49 while
        /// it runs.
        /// </summary>
        private int ChangeButtonSizeCount = -1;

        /// <summary>
        /// Builds the buttons and the scroll gesture, resets all touch ids to -1 and restores the
        /// attack mode from ItemManager.ActiveFlickItem.
        /// </summary>
        public GameUI() {

            // The attack button is a 2 by 2 baseSize circle one baseSize in from the bottom-right
            // corner. The slow button mirrors it at the bottom left, and the change button sits
            // three baseSize above the slow button.
            AttackButton = new VirtualButton(VirtualButton.Shape.Circle, new Rectangle((int)Game1.ScreenSize.X - baseSize * 3, (int)Game1.ScreenSize.Y - baseSize * 3, baseSize * 2, baseSize * 2), Art.ATKButton01);
            SlowButton = new VirtualButton(VirtualButton.Shape.Square, new Rectangle(baseSize, (int)Game1.ScreenSize.Y - baseSize * 3, baseSize * 2, baseSize * 2), Art.SlowButton);
            ChangeButton = new VirtualButton(VirtualButton.Shape.Square, new Rectangle(baseSize, (int)Game1.ScreenSize.Y - baseSize * 6, baseSize * 2, baseSize * 2), Art.ChangeButton);
            // With a screen 1280 wide, the menu button is 64 square and sits 32 in from the
            // top-left corner.
            menuUISize = (int)Game1.ScreenSize.X / 20;
            MenuButton = new VirtualButton(VirtualButton.Shape.Square, new Rectangle(menuUISize / 2, menuUISize / 2, menuUISize, menuUISize), Art.MenuButton);
            HPBarDrawTime = 0;
            MPBarDrawTime = 0;
            shouldNinjaUIDraw = true;
            // The scroll gesture's points are 4/15 of the screen height apart, and the last of them
            // sits on the attack button.
            int scrollPointSpacing = (int)(Game1.ScreenSize.Y * 4 / 15);
            // Must come after AttackButton is created, since its center is read here. It must also
            // come before setItemManager, whose shuriken case resets scrollMagic.
            scrollMagic = new ScrollMagic(scrollPointSpacing, new Vector2(AttackButton.rect.Center.X, AttackButton.rect.Center.Y));
            VectorArrow = new VectorArrow();

            moveDirection = Vector2.Zero;
            moveId = -1;
            attackId = -1;
            menuId = -1;
            changeId = -1;
            slowId = -1;

            AttackButton._begin = Attack_begin;
            AttackButton._onPress = Attack_onPress;
            AttackButton._end = Attack_end;
            SlowButton._begin = Slow_begin;
            SlowButton._onPress = Slow_onPress;
            SlowButton._end = Slow_end;
            ChangeButton._begin = Change_begin;
            ChangeButton._onPress = Change_onPress;
            ChangeButton._end = Change_end;
            MenuButton._begin = Menu_begin;
            MenuButton._onPress = Menu_onPress;
            MenuButton._end = Menu_end;
            // Sets the mode, colors and textures from the static active flick item, so the chosen
            // weapon carries over when a new GameUI is built.
            setItemManager(ItemManager.ActiveFlickItem);

            scrollMagic.Reset();
            for(int i=0; i<ShouldDrawMagicIcons.Length; ++i)
            {
                ShouldDrawMagicIcons[i] = false;
            }

            /*ã¹ãããæéã®ããã ã«ç¸®ã¾ããµã¤ãå¤ãå¶å¾¡*/
            StopTimeSizeCoefficient = 0;

            /*ããã¯ã¹ã¿ã¤ã ã®æ®å¿æ°*/
            JumpMagicRemains = 0;

            // Maps animation frames 0 to 50 onto a button scale of 0 to 100 percent, with an
            // elastic ease-out curve.
            easingSize = EasingDesign.Elastic().Out().StartGoal(0, 100).InputRange(0, 50);
            // Remembers whether the weapon was already picked up, so the change button does not
            // play its pop-in when the UI is created.
            ninjaHadHook = GameData.Instance.ItemWeaponPickedUp;


        }

        readonly Easing easingSize;
        bool ninjaHadHook;

        /// <summary>
        /// Fraction of a full turn swept by the arc around the fourth magic icon.
        /// </summary>
        public double StopTimeSizeCoefficient;
        /// <summary>
        /// Number of remaining uses shown in the first icon slot. At 0 the slot is skipped, and
        /// from 1 it indexes Art.NumTimes at value minus one.
        /// </summary>
        public int JumpMagicRemains;

        /// <summary>
        /// Runs once per frame, before Draw.
        /// </summary>
        public override void Update() {
            VectorArrow.Update();
            lastMoveDirection = moveDirection;

            // Frees ids whose touches have gone, so a new touch can claim that button. The menu id
            // is also freed while the player has no HP left.
            if (!Input.touches.ContainsKey(attackId))
                attackId = -1;
            if (!Input.touches.ContainsKey(slowId))
                slowId = -1;
            if (!Input.touches.ContainsKey(changeId))
                changeId = -1;
            if (!Input.touches.ContainsKey(menuId) || player.hp <= 0)
                menuId = -1;
            if (!Input.touches.ContainsKey(moveId))
                moveId = -1;

            // Each new touch claims the first free button it lands on, in the order attack, slow,
            // change, menu. Any other touch becomes the movement touch if that is free. A touch
            // that finds no free slot is ignored.
            foreach (Input.TouchInfo t in Input.touches.Values) {
                // Skips touches that are already claimed and ids listed in Input.oldIds.
                if (t.Id != attackId && t.Id != slowId && t.Id != changeId && t.Id != menuId && t.Id != moveId && !Input.oldIds.Contains(t.Id)) {
                    if (attackId == -1 && AttackButton.IsPressed(t.Positions[0])) {
                        attackId = t.Id;
                    } else if (slowId == -1 && SlowButton.IsPressed(t.Positions[0])) {
                        slowId = t.Id;
                    } else if (changeId == -1 && ChangeButton.IsPressed(t.Positions[0])) {
                        changeId = t.Id;
                    } else if (menuId == -1 && MenuButton.IsPressed(t.Positions[0]) && player.hp > 0) {
                        menuId = t.Id;
                    } else if (moveId == -1) {
                        moveId = t.Id;
                    }
                }
            }


            // Calls the handler that matches the touch's state. A claimed touch reaches exactly
            // one of begin, press or end each frame.
            if (Input.touches.ContainsKey(attackId)) {
                switch (Input.touches[attackId].State) {
                    case TouchState.Begin:
                        AttackButton._begin();
                        break;
                    case TouchState.OnTouch:
                        AttackButton._onPress();
                        break;
                    case TouchState.End:
                        AttackButton._end();
                        break;
                }
            }
            if (Input.touches.ContainsKey(slowId)) {
                switch (Input.touches[slowId].State) {
                    case TouchState.Begin:
                        SlowButton._begin();
                        break;
                    case TouchState.OnTouch:
                        SlowButton._onPress();
                        break;
                    case TouchState.End:
                        SlowButton._end();
                        break;
                }
            }
            // Change touches are still claimed before the weapon is picked up, but their handlers
            // do not run until it is.
            if (Input.touches.ContainsKey(changeId) && GameData.Instance.ItemWeaponPickedUp) {
                switch (Input.touches[changeId].State) {
                    case TouchState.Begin:
                        ChangeButton._begin();
                        break;
                    case TouchState.OnTouch:
                        ChangeButton._onPress();
                        break;
                    case TouchState.End:
                        ChangeButton._end();
                        break;
                }
            }
            if (Input.touches.ContainsKey(menuId)) {
                switch (Input.touches[menuId].State) {
                    case TouchState.Begin:
                        MenuButton._begin();
                        break;
                    case TouchState.OnTouch:
                        MenuButton._onPress();
                        break;
                    case TouchState.End:
                        MenuButton._end();
                        break;
                }
            }
            // Movement is read only when the touch ends. While the finger is down, moveDirection
            // stays zero.
            if (Input.touches.ContainsKey(moveId)) {
                switch (Input.touches[moveId].State) {
                    case TouchState.Begin:
                    case TouchState.OnTouch:
                        moveDirection = Vector2.Zero;
                        break;
                    case TouchState.End:

                        // Angle of the swipe from its oldest buffered position to the newest, with
                        // Y negated so that an upward swipe gives a positive angle, in radians.
                        double swipeAngle = Math.Atan2(
                            Input.touches[moveId].Positions[0].Y - Input.touches[moveId].Positions[Input.MOUSE_DELAY_FRAME - 1].Y,
                            -Input.touches[moveId].Positions[0].X + Input.touches[moveId].Positions[Input.MOUSE_DELAY_FRAME - 1].X
                        );
                        // Squared distance between the two buffered positions, against 1000, so
                        // swipes shorter than about 31.6 pixels give no movement. For example, an
                        // offset of (20, 20) gives 800 and no movement, while (30, 10) gives 1000
                        // and counts.
                        if (Math.Pow(Input.touches[moveId].Positions[0].X - Input.touches[moveId].Positions[Input.MOUSE_DELAY_FRAME - 1].X, 2) + Math.Pow(Input.touches[moveId].Positions[0].Y - Input.touches[moveId].Positions[Input.MOUSE_DELAY_FRAME - 1].Y, 2) < 10 * 10 * 10)
                            moveDirection = Vector2.Zero;
                        else {
                            // X is 1 when the angle is within 67.5° of zero, -1 when it is beyond
                            // 112.5° either way, and 0 in the two gaps between. For example, 45°
                            // gives X = 1 and 90° gives X = 0.
                            moveDirection.X = (swipeAngle < 67.5 * Math.PI / 180 && swipeAngle > 67.5 * Math.PI / 180 * (-1)) ? 1 : ((swipeAngle > 112.5 * Math.PI / 180 || swipeAngle < 112.5 * Math.PI / 180 * (-1)) ? -1 : 0);
                            // Y is 1 for angles between -157.5° and -22.5°, and -1 for angles
                            // between 22.5° and 157.5°. Together with X, this gives eight 45°
                            // sectors: 45° maps to (1, -1) and 0° maps to (1, 0).
                            moveDirection.Y = (swipeAngle > -157.5 * Math.PI / 180 && swipeAngle < -22.5 * Math.PI / 180) ? 1 : ((swipeAngle > 22.5 * Math.PI / 180 && swipeAngle < 157.5 * Math.PI / 180) ? -1 : 0);
                            VectorArrow.setVisible();
                        }
                        // The arrow angle is updated even for short swipes, but the arrow is only
                        // made visible for long ones.
                        VectorArrowAngle = -1 * convertAngle(swipeAngle);
                        break;
                }
            }

            if (Input.WasKeyPressed(Keys.Q)) {
                Change_end();
            }
            if (Input.WasKeyPressed(Keys.I) && player.hp > 0) {
                Menu_end();
            }

            // å¯è½æ¨¡å¼ä¸ï¼éè¿æ°å­æé®å¿«æ·é®é®ï¼
            if (attackMode == AttackMode.Scroll) {
                // Only one magic can start per frame. When several digits are held, the lowest one
                // wins.
                if (Input.IsKeyPressed(Keys.D1)) {
                    player.magicManager.ActivateMagic(MagicType.HI_JUMP);
                } else if (Input.IsKeyPressed(Keys.D2)) {
                    player.magicManager.ActivateMagic(MagicType.STRAW_MAN);
                } else if (Input.IsKeyPressed(Keys.D3)) {
                    player.magicManager.ActivateMagic(MagicType.GLIDER);
                } else if (Input.IsKeyPressed(Keys.D4)) {
                    player.magicManager.ActivateMagic(MagicType.STOP_TIME);
                } else if (Input.IsKeyPressed(Keys.D5)) {
                    player.magicManager.ActivateMagic(MagicType.GRAVITY);
                }
            }
        }

        /// <summary>
        /// Later draws land on top, so the HP and MP popups appear over the buttons and icons.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch) {
            base.Draw(spriteBatch);
            DrawVirtualButtons(spriteBatch);
            DrawVectorArrow(spriteBatch, 0.5f * Game1.ScreenSize);
            if (attackMode == AttackMode.Scroll) {
                scrollMagic.Draw(spriteBatch);
            }
            DrawMagicIcons(spriteBatch);
            DrawMouseCursor(spriteBatch);

            DrawHPBar(spriteBatch);
            DrawMPBar(spriteBatch);
        }

        /// <summary>
        /// Newest buffered position of the movement touch, or zero when there is no movement touch.
        /// </summary>
        public override Vector2 GetMousePosition() {
            if (moveId == -1) { return Vector2.Zero; }
            return Input.touches[moveId].Positions[0];
        }
        /// <summary>
        /// Difference between the first two buffered positions of the movement touch.
        /// </summary>
        public override Vector2 GetMouseVelocity() {
            if (moveId == -1) { return Vector2.Zero; }
            return new Vector2(Input.touches[moveId].Positions[0].X - Input.touches[moveId].Positions[1].X, Input.touches[moveId].Positions[0].Y - Input.touches[moveId].Positions[1].Y);
        }
        /// <summary>
        /// Checks Input.touches directly instead of testing moveId against -1.
        /// </summary>
        public override Vector2 GetMovementDirectionBySwipe() {
            if (Input.touches.ContainsKey(moveId)) {
                // Offset between the two buffered positions, scaled down by the entity and sprite
                // magnification so the thresholds are in game units.
                Vector2 movementDirection = (Input.touches[moveId].Positions[Input.MOUSE_DELAY_FRAME - 1] - Input.touches[moveId].Positions[0]) / (Entity.MAGNIFICATION * Entity.SpriteMagnification);
                if (movementDirection.Length() > 10) {
                    // Unit vector scaled linearly from 0 at length 10 to 1 at length 30, then
                    // capped at 1. For example, length 20 gives magnitude 0.5 and length 50 gives
                    // 1.
                    return movementDirection / movementDirection.Length() * (movementDirection.Length() > 30 ? 20 : movementDirection.Length() - 10) / 20;
                } else {
                    return Vector2.Zero;
                }
            } else {
                return Vector2.Zero;
            }

        }
        /// <summary>
        /// True only on the frame the movement touch begins.
        /// </summary>
        public override bool WasMouseClicked() {
            if (moveId == -1) { return false; }
            return Input.touches[moveId].State == Input.TouchState.Begin;
        }
        /// <summary>
        /// True only on frames while the movement touch is held, not on the frame it begins.
        /// </summary>
        public override bool IsMouseClicked() {
            if (moveId == -1) { return false; }
            return Input.touches[moveId].State == Input.TouchState.OnTouch;
        }
        public override Vector2 GetMovementDirection() { // user input vector
            return Vector2.Zero + moveDirection;
        }
        public override Vector2 GetLastMovementDirection() { // user input vector
            return Vector2.Zero + lastMoveDirection;
        }

        /// <summary>
        /// In scroll mode the gesture is sampled on the first frame and, through Attack_onPress, on
        /// every frame the button is held.
        /// </summary>
        public void Attack_begin() {
            switch (attackMode) {
                case AttackMode.Shuriken:
                case AttackMode.Hook:
                    break;
                case AttackMode.Scroll:
                    scrollMagic.Update();
                    break;
            }
        }
        public void Attack_onPress() {
            switch (attackMode) {
                case AttackMode.Shuriken:
                case AttackMode.Hook:
                    break;
                case AttackMode.Scroll:
                    scrollMagic.Update();
                    break;
            }
        }
        /// <summary>
        /// In scroll mode, releasing the button casts the recorded order of scroll points.
        /// </summary>
        public void Attack_end() {
            switch (attackMode) {
                case AttackMode.Shuriken:
                case AttackMode.Hook:
                    break;
                case AttackMode.Scroll:
                    if (player.canMove) {
                        player.CallScrollMagic(scrollMagic.order);
                    }
                    // Resets even when the player could not move, so a gesture drawn at that time
                    // is thrown away.
                    scrollMagic.Reset();
                    break;
            }
        }
        public void Slow_begin() {
        }
        public void Slow_onPress() {
        }
        public void Slow_end() {
        }
        public void Change_begin() {
        }
        public void Change_onPress() {
        }
        /// <summary>
        /// Cycles shuriken → hook (only once the weapon is picked up) → magic (if the scroll is
        /// available, else back to shuriken) → shuriken. The UI sound plays even when the mode does
        /// not change.
        /// </summary>
        public void Change_end() {
            Sound.UISE.Play();
            switch (attackMode) {
                case AttackMode.Shuriken:
                    if (GameData.Instance.ItemWeaponPickedUp) {
                        setItemManager(FlickItem.GrapplingHook);
                    }
                    break;
                case AttackMode.Hook:
                    if (GameData.Instance.IsScrollAvailable) {
                        setItemManager(FlickItem.Magic);
                    } else {
                        setItemManager(FlickItem.Shuriken);
                    }
                    break;
                case AttackMode.Scroll:
                    setItemManager(FlickItem.Shuriken);
                    break;
            }
        }
        public void Menu_begin() {
        }
        public void Menu_onPress() {
        }
        /// <summary>
        /// Only sets Input.NextUI; the screen switch itself happens wherever NextUI is read.
        /// </summary>
        public void Menu_end() {
            Sound.UISE.Play();
            Input.NextUI = Input.UIState.Menu;
        }

        /// <summary>
        /// Sets attackMode, the button tint and texture, and the static ItemManager active items.
        /// The tap item is always the ninja sword. Only the shuriken case resets the scroll
        /// gesture. Values not listed in the switch leave everything unchanged.
        /// </summary>
        public void setItemManager(FlickItem item) {
            switch (item) {
                case FlickItem.Shuriken:
                    attackMode = AttackMode.Shuriken;
                    ChangeButton.color = Color.Orange;
                    AttackButton.color = Color.Orange;
                    ItemManager.ActiveFlickItem = FlickItem.Shuriken;
                    ItemManager.ActiveTapItem = ItemManager.TapItem.NinjaSword;

                    AttackButton.setTexure(Art.ATKButton01);
                    scrollMagic.Reset();
                    break;
                case FlickItem.GrapplingHook:
                    attackMode = AttackMode.Hook;
                    ChangeButton.color = Color.SkyBlue;
                    AttackButton.color = Color.SkyBlue;
                    ItemManager.ActiveFlickItem = FlickItem.GrapplingHook;
                    ItemManager.ActiveTapItem = ItemManager.TapItem.NinjaSword;
                    AttackButton.setTexure(Art.ATKButton02);

                    break;
                case FlickItem.Magic:
                    attackMode = AttackMode.Scroll;
                    ChangeButton.color = Color.LightGreen;
                    AttackButton.color = Color.LightGreen;
                    ItemManager.ActiveFlickItem = FlickItem.Magic;
                    ItemManager.ActiveTapItem = ItemManager.TapItem.NinjaSword;
                    AttackButton.setTexure(Art.ATKButton03);
                    break;
            }
        }

        /// <summary>
        /// Draws the heart popup for as long as HPBarDrawTime is nonzero. The timer counts down by
        /// one on each drawn frame.
        /// </summary>
        public void DrawHPBar(SpriteBatch spriteBatch) {
            if (HPBarDrawTime != 0) {
                Color tmpColor = Color.White;
                HPBarDrawTime = Math.Max(0, HPBarDrawTime - 1);
                // Brightness and alpha both fall linearly. For example, a timer set to 60 is drawn
                // first at 59, giving 196, and fades to 0 on its last frame.
                int tmp = 200 * HPBarDrawTime / 60;
                tmpColor.R = (byte)tmp;
                tmpColor.G = (byte)tmp;
                tmpColor.B = (byte)tmp;
                tmpColor.A = (byte)tmp;
                // PlayerHP is used directly as the heart image index. The image's left edge is at
                // the screen center, and it is centered vertically at two fifths of the height.
                Texture2D heartImage = Art.Menu_Heart[PlayerHP];
                spriteBatch.Draw(heartImage, new Rectangle((int)Game1.ScreenSize.X / 2, (int)Game1.ScreenSize.Y * 2 / 5 - heartImage.Height / 2, heartImage.Width, heartImage.Height), tmpColor);
            }
        }

        public void DrawMPBar(SpriteBatch spriteBatch) {
            if (MPBarDrawTime != 0) {
                Color tmpColor = Color.White;
                MPBarDrawTime = Math.Max(0, MPBarDrawTime - 1);
                int tmp = 200 * MPBarDrawTime / 60;
                tmpColor.R = (byte)tmp;
                tmpColor.G = (byte)tmp;
                tmpColor.B = (byte)tmp;
                tmpColor.A = (byte)tmp;
                // MP is rounded to the nearest ten before indexing. For example, 34 gives image 3
                // and 35 gives image 4. The image's right edge is at the screen center, so it sits
                // beside the heart.
                Texture2D scrollImage = Art.Menu_Scroll[(PlayerMP + 5) / 10];
                spriteBatch.Draw(scrollImage, new Rectangle((int)Game1.ScreenSize.X / 2 - scrollImage.Width, (int)Game1.ScreenSize.Y * 2 / 5 - scrollImage.Height / 2, scrollImage.Width, scrollImage.Height), tmpColor);
            }
        }

        /// <summary>
        /// The change button is hidden until the weapon is picked up. It then pops in over 50
        /// frames before it is drawn normally.
        /// </summary>
        public override void DrawVirtualButtons(SpriteBatch spriteBatch) {
            AttackButton.Draw(spriteBatch);
            SlowButton.Draw(spriteBatch);

            // ninjaHadHook still holds last frame's value here, so this detects the frame the
            // weapon is first picked up. Neither branch below draws on that frame, and the
            // animation starts on the next one.
            if(!ninjaHadHook && GameData.Instance.ItemWeaponPickedUp)
            {
                ChangeButtonSizeCount = 0;
            }
        

            if(ninjaHadHook && ChangeButtonSizeCount == -1)
            {
                ChangeButton.Draw(spriteBatch);

            }
            else if (ninjaHadHook)
            {
                // animation
                float tmp = easingSize.Value(ChangeButtonSizeCount);

                // Draws a square centered on the button's center, with a side of the button width
                // times the eased percentage. For example, 50 gives half the width.
                Point p = ChangeButton.rect.Center;

                Rectangle rect = new Rectangle(
                    p.X - (int)(ChangeButton.rect.Width * tmp / 200),
                    p.Y - (int)(ChangeButton.rect.Width * tmp / 200),
                    (int)(ChangeButton.rect.Width * tmp / 100),
                    (int)(ChangeButton.rect.Width * tmp / 100));

                spriteBatch.Draw(Art.ChangeButton, rect, ChangeButton.color);
                // After 50 frames the counter goes back to -1 and the normal button draw takes
                // over.
                if (++ChangeButtonSizeCount == 50)
                    ChangeButtonSizeCount = -1;
            }
            ninjaHadHook = GameData.Instance.ItemWeaponPickedUp;
            // Hidden while the player has no HP left, which matches Update refusing menu touches
            // then.
            if (player.hp > 0) {
                MenuButton.Draw(spriteBatch);
            }
            if (shouldNinjaUIDraw) {
                // Centered on the slow button and half its size. The sprite sheet has 16 frames of
                // 64 by 64, shown 400 ms each, for a 6.4 s cycle.
                spriteBatch.Draw(Art.NinjaUI, new Rectangle((int)(baseSize * 1.5), (int)Game1.ScreenSize.Y - (int)(baseSize * 2.5), baseSize, baseSize), new Rectangle(64 * ((int)Game1.GameTime.TotalGameTime.TotalMilliseconds / 400 % 16), 0, 64, 64), Color.White);
            }
        }
        public void DrawVectorArrow(SpriteBatch spriteBatch, Vector2 center) {
            VectorArrow.Draw(spriteBatch, center, VectorArrowAngle);
        }
        public override void DrawMouseCursor(SpriteBatch spriteBatch) {
        }

        /// <summary>
        /// Icons sit in a row starting four baseSize from the left. Each slot is one baseSize wide
        /// and one baseSize apart, so slot n starts 2n baseSize further right.
        /// </summary>
        public void DrawMagicIcons(SpriteBatch spriteBatch)
        {
            //ã¢ã¤ã³ãã³ã®é«ãã®0.5åã®ä½ç½®ã«ç®å°ã¢ã¤ã³ã³æç»ãç¨æ
            int iconDrawPosLeft = baseSize * 4;
            int iconDrawPosTop = (int)(Game1.ScreenSize.Y - baseSize * 1.5);

            int space = baseSize;
            int iconSize = baseSize;

            // Very close to 1/√2, so a square icon at this scale has a diagonal of one icon size
            // and fits inside the arc of radius half the icon size.
            float scaleRate = 0.707f;

            // The continue statements inside the switch move straight on to the next slot.
            for (int i=0; i<ShouldDrawMagicIcons.Length; ++i)
            {
                if (ShouldDrawMagicIcons[i])
                {
                    switch(i)
                    {
                        case 0:
                            {
                                if(JumpMagicRemains == 0)
                                {
                                    /*ã¸ã£ã³ããããã¯ã¢ã¤ã³ã³ãè¡¨ç¤ºããªã*/
                                    continue;
                                }
                                // A remaining count of 1 draws Art.NumTimes[0].
                                spriteBatch.Draw(Art.NumTimes[JumpMagicRemains - 1],
                                                    new Rectangle(iconDrawPosLeft, iconDrawPosTop, iconSize, iconSize),
                                                    Color.White);
                                continue;
                            }
                        case 1:
                            {
                                spriteBatch.Draw(Art.MagicIcon[1],
                                                    new Rectangle(iconDrawPosLeft + (iconSize + space), iconDrawPosTop, iconSize, iconSize),
                                                    Color.White);
                                continue;
                            }
                        case 2:
                            {
                                spriteBatch.Draw(Art.MagicIcon[2],
                                                    new Rectangle(iconDrawPosLeft + (iconSize + space) * 2, iconDrawPosTop, iconSize, iconSize),
                                                    Color.White);
                                continue;
                            }
                        case 3:
                            {
                                /*ã¹ãããæéã®å ´åã®ã¿æéæ¸å°ã®æç»ãå¥ã§è¡ã*/
                                spriteBatch.Draw(Art.MagicIcon[3],
                                                    new Rectangle(iconDrawPosLeft + (iconSize + space) * 3 + (int)(iconSize * (1 - scaleRate) / 2),
                                                                    iconDrawPosTop + (int)(iconSize * (1 - scaleRate) / 2),
                                                                    (int)(iconSize * scaleRate),
                                                                    (int)(iconSize * scaleRate)),
                                                    Color.White); 
                                // Arc centered on the fourth slot with a radius of half the icon
                                // size, drawn with 100 segments. It starts at 3π/2 and sweeps 2π
                                // times StopTimeSizeCoefficient.
                                Primitives2D.DrawInversedArc(spriteBatch,
                                                    new Vector2(iconDrawPosLeft + (iconSize * 3.5f + space * 3), iconDrawPosTop + (iconSize * 0.5f)),
                                                    iconSize/2,
                                                    100,
                                                    (float)(Math.PI * 3 / 2), (float)(Math.PI * 2 * StopTimeSizeCoefficient),
                                                    Color.White, 2f);
                                continue;
                            }
                        default:
                            Console.WriteLine("Error occurs while drawing MagicIcon");
                            break;
                    }
                }
            }
            // Flags last for a single Draw, so an icon disappears on the first frame its flag is
            // not set again.
            for (int i = 0; i < ShouldDrawMagicIcons.Length; ++i)
            {
                ShouldDrawMagicIcons[i] = false;
            }
        }

        /// <summary>
        /// Snaps an angle to the center of its 45° sector. Sectors start at -7π/8 and step by π/4,
        /// so the results run from -3π/4 to 3π/4. For example, 0.5 rad falls in [π/8, 3π/8) and
        /// returns π/4.
        /// </summary>
        public float convertAngle(double rad) {
            float PI = (float)Math.PI;
            for (float i = -7 * PI / 8; i < 7 * PI / 8; i += PI / 4) {
                if (i <= rad && rad < i + PI / 4) {
                    return i + PI / 8;
                }
            }
            // Angles outside the loop's sectors, which includes the ones near ±π, snap to π.
            return PI;
        }
        /// <summary>
        /// Matches the three FlickItem values that setItemManager handles: Shuriken, GrapplingHook
        /// and Magic.
        /// </summary>
        public enum AttackMode {
            Shuriken,
            Hook,
            Scroll,
        }
    }
}
