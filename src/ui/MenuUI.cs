/*
 * Shows the pause menu overlay: a fading dark background, status readouts, Setting/Restart/Home
 * buttons, item selectors and a magic-scroll cycler, all driven by touches or keyboard keys. The
 * constructor lays out every VirtualButton from fractions of Game1.ScreenSize and binds each one
 * to a begin/onPress/end trio of handlers. Draw advances a fade level in colorValue on every call.
 * Update accepts input only while that level sits at its maximum; it claims each new touch for at
 * most one button and passes the touch's state to that button's handlers. The _end handlers do the
 * real work, such as changing the active flick item, cycling the shown scroll or starting the
 * fade-out, after which Draw hands control back to the game UI.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using SharedProject1.input;
using SharedProject1.entity.mover;
using SharedProject1.entity.mover.item;
using SharedProject1.stage;
using SharedProject1.scene;
using SharedProject1.stage_event;
using SharedProject1.graphics;
using SharedProject1.sound;
using SharedProject1.util;

namespace SharedProject1.ui
{
	class MenuUI : UI
	{
        Texture2D background;
        Texture2D shuriken;
        Texture2D sword;
        Texture2D hook;
        Texture2D scroll;

        VirtualButton MenuButton;
        VirtualButton Menu_SettingButton;
        VirtualButton Menu_RestartButton;
        VirtualButton Menu_HomeButton;
        VirtualButton Item_ShurikenButton;
        VirtualButton Item_HookButton;
        VirtualButton Item_ScrollButton;
        VirtualButton ScrollCommandButton;

        /// <summary>
        /// Background halves: the left 2/5 of the screen is tinted grey behind the status area and
        /// the right 3/5 stays black. Both take their alpha from colorValue.
        /// </summary>
        Rectangle leftScreen;
        Rectangle rightScreen;

        /// <summary>
        /// Ids of the touches currently claimed by each button, where -1 means no touch owns that
        /// button. Update releases an id as soon as its touch leaves Input.touches.
        /// </summary>
        int menuId;
        int menu_SettingId;
        int menu_RestartId;
        int menu_HomeId;        

        int item_ShurikenId;
        int item_HookId;
        int item_ScrollId;

        int scrollCommandId;        

        Color colorLeft;
        Color colorRight;
        /// <summary>
        /// Fade level, stepped by 16 per Draw call between 0 and 12 * 16 = 192. Input is handled
        /// only when it is exactly 192.
        /// </summary>
        int colorValue;

        /// <summary>
        /// X centres of the three item slots. Both the item buttons and the highlight ring are
        /// placed relative to these.
        /// </summary>
        public int[] cursorPosition;
        /// <summary>
        /// Highlight tint for each slot, in the same order as cursorPosition: shuriken, hook,
        /// magic.
        /// </summary>
        public Color[] cursorColor;
        public int cursor;

        public int selectedScrollOrder;

        public bool havePushedRestart; 

        int Menu_Vertical_Space;
        int Item_Horizontal_Space;
        /// <summary>
        /// Fade direction multiplier: 1 fades in, 0 holds and -1 fades out (set by Menu_end). Draw
        /// clamps the level and resets this to 0 at either end.
        /// </summary>
        int background_Invisibility_Diff = 1;

        int menuUISizeX;
        int menuUISizeY;

        /// <summary>
        /// Index 0..4 into ItemScrollPickedUp, Art.Menu_Magic and MagicName for the scroll
        /// currently shown on ScrollCommandButton.
        /// </summary>
        int shownScrollOrder;

        string[] MagicName;
        /// <summary>
        /// Formatted once in the constructor as count/total, so it does not change while this menu
        /// instance lives.
        /// </summary>
        string PickedMemoryCount;

        public MenuUI()
        {
            
            // The menu toggle button is sized from a 1/20 screen unit. For example, a 1280-wide
            // screen gives 64, which places a 64x64 button 32 pixels from the top-left corner.
            menuUISizeX = (int)Game1.ScreenSize.X / 20;

            MenuButton = new VirtualButton(VirtualButton.Shape.Square, new Rectangle(menuUISizeX / 2, menuUISizeX / 2, menuUISizeX, menuUISizeX), Art.MenuButton);           
            MenuButton._begin = Menu_begin;
            MenuButton._onPress = Menu_onPress;
            MenuButton._end = Menu_end;

            // menuUISizeX is then reused as a much finer grid unit for everything else: 1280x720
            // gives 16, and menuUISizeY is also 16. Only MenuButton uses the coarse value.
            menuUISizeX = (int)Game1.ScreenSize.X / 80;
            menuUISizeY = (int)Game1.ScreenSize.Y / 45;         

            // Gap between the stacked Setting, Restart and Home buttons, which is 96 pixels at
            // 1280 wide.
            Menu_Vertical_Space = 6 * menuUISizeX;
            Item_Horizontal_Space = (int)(9.75 * menuUISizeY);

            background = Art.MenuBackGround;
            shuriken = Art.Menu_Item1;
            sword = Art.Menu_Item2;
            hook = Art.Menu_Item3;
            scroll = Art.Menu_Item4;

            leftScreen = new Rectangle(0, 0, (int)Game1.ScreenSize.X * 2 / 5, (int)Game1.ScreenSize.Y);
            rightScreen = new Rectangle((int)Game1.ScreenSize.X * 2 / 5, 0, (int)Game1.ScreenSize.X * 3 / 5, (int)Game1.ScreenSize.Y);
            // Both tints start with zero alpha, so the first Draw shows an almost transparent
            // background that then fades in.
            colorLeft = new Color(100, 100, 100, 0);
            colorRight = new Color(0, 0, 0, 0);
            colorValue = 0;

            cursorPosition = new int[3];
            for (int i = 0; i < 3; i++)
            {
                // Example at 1280 wide: 16*50 + 16*10*i gives 800, 960 and 1120.
                cursorPosition[i] = menuUISizeX * (45 + 5) + menuUISizeX * 10 * i;
            }
            cursorColor = new Color[] { Color.Orange, Color.SkyBlue, Color.LightGreen };

            // The left-column buttons are 16x4 units, stacked downward from 24 vertical units in
            // steps of Menu_Vertical_Space. Each button starts with a zero-alpha white colour;
            // Draw overwrites this only for the three item buttons.
            Menu_SettingButton = new VirtualButton(VirtualButton.Shape.Square, new Rectangle(menuUISizeX * 6,
                menuUISizeY * 24, menuUISizeX * 16, menuUISizeX * 4), Art.Menu_Setting);
            Menu_SettingButton.color = new Color(255, 255, 255, 0);

            Menu_RestartButton = new VirtualButton(VirtualButton.Shape.Square, new Rectangle(menuUISizeX * 6,
                menuUISizeY * 24 + Menu_Vertical_Space, menuUISizeX * 16, menuUISizeX * 4), Art.Menu_Restart);
            Menu_RestartButton.color = new Color(255, 255, 255, 0);

            Menu_HomeButton = new VirtualButton(VirtualButton.Shape.Square, new Rectangle(menuUISizeX * 6,
                menuUISizeY * 24 + Menu_Vertical_Space * 2, menuUISizeX * 16, menuUISizeX * 4), Art.Menu_Home);
            Menu_HomeButton.color = new Color(255, 255, 255, 0);

            // Item buttons are 6 units square, so subtracting 3 units centres each one
            // horizontally on its cursorPosition slot. At 1280 wide, the shuriken button spans x
            // 752 to 848.
            Item_ShurikenButton = new VirtualButton(VirtualButton.Shape.Square, new Rectangle(cursorPosition[0] - menuUISizeX * 3,
                menuUISizeY * 3, menuUISizeX * 6, menuUISizeX * 6), Art.Menu_Item1);
            Item_ShurikenButton.color = new Color(255, 255, 255, 0);

            Item_HookButton = new VirtualButton(VirtualButton.Shape.Square, new Rectangle(cursorPosition[1] - menuUISizeX * 3,
                menuUISizeY * 3, menuUISizeX * 6, menuUISizeX * 6), Art.Menu_Item3);
            Item_HookButton.color = new Color(255, 255, 255, 0);

            Item_ScrollButton = new VirtualButton(VirtualButton.Shape.Square, new Rectangle(cursorPosition[2] - menuUISizeX * 3,
                menuUISizeY * 3, menuUISizeX * 6, menuUISizeX * 6), Art.Menu_Item4);
            Item_ScrollButton.color = new Color(255, 255, 255, 0);

            // shownScrollOrder is still 0 here. The texture is replaced below if the first owned
            // scroll has a different index.
            ScrollCommandButton = new VirtualButton(VirtualButton.Shape.Square, new Rectangle(menuUISizeX * 50,
                menuUISizeY * 21, menuUISizeX * 20, menuUISizeX * 20), Art.Menu_Magic[shownScrollOrder]);
            ScrollCommandButton.color = new Color(255, 255, 255, 0);

			// Update invokes these handlers by touch state, and the keyboard shortcuts call the
			// _end ones directly.
			MenuButton._begin = Menu_begin;
			MenuButton._onPress = Menu_onPress;
			MenuButton._end = Menu_end;

			Menu_SettingButton._begin = Menu_Setting_begin;
			Menu_SettingButton._onPress = Menu_Setting_onPress;
			Menu_SettingButton._end = Menu_Setting_end;

			Menu_RestartButton._begin = Menu_Restart_begin;
			Menu_RestartButton._onPress = Menu_Restart_onPress;
			Menu_RestartButton._end = Menu_Restart_end;

			Menu_HomeButton._begin = Menu_Home_begin;
			Menu_HomeButton._onPress = Menu_Home_onPress;
			Menu_HomeButton._end = Menu_Home_end;

			Item_ShurikenButton._begin = Item_Shuriken_begin;
			Item_ShurikenButton._onPress = Item_Shuriken_onPress;
			Item_ShurikenButton._end = Item_Shuriken_end;

			Item_HookButton._begin = Item_Hook_begin;
			Item_HookButton._onPress = Item_Hook_onPress;
			Item_HookButton._end = Item_Hook_end;

			Item_ScrollButton._begin = Item_Scroll_begin;
			Item_ScrollButton._onPress = Item_Scroll_onPress;
			Item_ScrollButton._end = Item_Scroll_end;

            ScrollCommandButton._begin = ScrollCommand_begin;
            ScrollCommandButton._onPress = ScrollCommand_onPress;
            ScrollCommandButton._end = ScrollCommand_end;


            // Shows the lowest-indexed scroll the player owns. If none is owned, shownScrollOrder
            // keeps its default 0, and ScrollCommand_end also leaves it alone.
            if (GameData.Instance.ItemScrollPickedUp[0])
            {
                shownScrollOrder = 0;
                ScrollCommandButton.setTexure(Art.Menu_Magic[shownScrollOrder]);
            }
            else if (GameData.Instance.ItemScrollPickedUp[1])
            {
                shownScrollOrder = 1;
                ScrollCommandButton.setTexure(Art.Menu_Magic[shownScrollOrder]);
            }
            else if (GameData.Instance.ItemScrollPickedUp[2])
            {
                shownScrollOrder = 2;
                ScrollCommandButton.setTexure(Art.Menu_Magic[shownScrollOrder]);
            }
            else if (GameData.Instance.ItemScrollPickedUp[3])
            {
                shownScrollOrder = 3;
                ScrollCommandButton.setTexure(Art.Menu_Magic[shownScrollOrder]);
            }
            else if (GameData.Instance.ItemScrollPickedUp[4])
            {
                shownScrollOrder = 4;
                ScrollCommandButton.setTexure(Art.Menu_Magic[shownScrollOrder]);
            }
            // Display names indexed by shownScrollOrder, in the same order as Art.Menu_Magic and
            // ItemScrollPickedUp.
            MagicName = new string[5];
            MagicName[0] = "High Jump";
            MagicName[1] = "Substitute";
            MagicName[2] = "Glider";
            MagicName[3] = "TimeStop";
            MagicName[4] = "Gravity";

            // For example, 3 collected memories out of 10 in total reads 3/10.
            PickedMemoryCount = GameData.Instance.PickedMemoryCount.ToString() + "/" + GameData.NUM_OF_ALL_CD.ToString();
		}

        /// <summary>
        /// Input is processed only after the fade-in has finished, so taps made while the overlay
        /// is appearing or disappearing are dropped. Touch handling runs in three passes: release
        /// ids whose touch ended, claim new touches for free buttons, then pass each claimed
        /// touch's current state to its handler.
        /// </summary>
        public override void Update()
        {
            base.Update();
            // While fading, every button id is cleared. This way no half-finished press carries
            // into the fully shown menu, and none survives the start of a fade-out.
            if (colorValue != 12 * 16)
            {
                menuId = -1;
                menu_SettingId = -1;
                menu_RestartId = -1;
                menu_HomeId = -1;

                item_ShurikenId = -1;
                item_HookId = -1;
                item_ScrollId = -1;

                scrollCommandId = -1;
            }
            else
            {
                // Releases ids whose touch is no longer reported, so the button can be claimed
                // again by a new touch.
                if (!Input.touches.ContainsKey(menuId))
                    menuId = -1;
                if (!Input.touches.ContainsKey(menu_SettingId))
                    menu_SettingId = -1;
                // Restart is also released on stages numbered 100 to 199 and on stage 300, where
                // it is neither drawn nor accepted. For example, StageNumber 150 gives 150 / 100
                // == 1.
                if (!Input.touches.ContainsKey(menu_RestartId) || player.stage.StageNumber / 100 == 1 || player.stage.StageNumber == 300)
                    menu_RestartId = -1;
                if (!Input.touches.ContainsKey(menu_HomeId))
                    menu_HomeId = -1;

                if (!Input.touches.ContainsKey(item_ShurikenId))
                    item_ShurikenId = -1;
                if (!Input.touches.ContainsKey(item_HookId))
                    item_HookId = -1;
                if (!Input.touches.ContainsKey(item_ScrollId))
                    item_ScrollId = -1;

                if (!Input.touches.ContainsKey(scrollCommandId))
                    scrollCommandId = -1;

                if (!Input.touches.ContainsKey(moveId))
                    moveId = -1;

                // Each touch that is not already owned and not listed in Input.oldIds is tested
                // once against the buttons, in this order, using its first recorded position.
                // Because of the else-if chain, one touch claims at most one button.
                foreach (Input.TouchInfo process in Input.touches.Values)
                {
                    if (process.Id == menuId ||
                        process.Id == menu_SettingId ||
                        process.Id == menu_RestartId ||
                        process.Id == menu_HomeId ||

                        process.Id == item_ShurikenId ||
                        process.Id == item_HookId ||
                        process.Id == item_ScrollId ||

                        process.Id == scrollCommandId ||

                        process.Id == moveId ||

                        Input.oldIds.Contains(process.Id))
                        continue;

                    // Hook and Scroll can be claimed only when the matching item is owned,
                    // mirroring the checks Draw uses to show them. A touch that hits no eligible
                    // button becomes moveId if that slot is free.
                    if (menuId == -1 && MenuButton.IsPressed(process.Positions[0]))
                        menuId = process.Id;
                    else if (menu_SettingId == -1 && Menu_SettingButton.IsPressed(process.Positions[0]))
                        menu_SettingId = process.Id;
                    else if (menu_RestartId == -1 && Menu_RestartButton.IsPressed(process.Positions[0]) && player.stage.StageNumber / 100 != 1 && player.stage.StageNumber != 300)
                        menu_RestartId = process.Id;
                    else if (menu_HomeId == -1 && Menu_HomeButton.IsPressed(process.Positions[0]))
                        menu_HomeId = process.Id;

                    else if (item_ShurikenId == -1 && Item_ShurikenButton.IsPressed(process.Positions[0]))
                        item_ShurikenId = process.Id;
                    else if (item_HookId == -1 && Item_HookButton.IsPressed(process.Positions[0]) && GameData.Instance.ItemWeaponPickedUp)
                        item_HookId = process.Id;
                    else if (item_ScrollId == -1 && Item_ScrollButton.IsPressed(process.Positions[0]) && GameData.Instance.IsScrollAvailable)
                        item_ScrollId = process.Id;

                    else if (scrollCommandId == -1 && ScrollCommandButton.IsPressed(process.Positions[0]))
                        scrollCommandId = process.Id;

                    else if (moveId == -1)
                        moveId = process.Id;
                }

                // Each claimed touch forwards its state to its button: Begin, OnTouch and End map
                // to _begin, _onPress and _end. Only the _end handlers do anything, so actions
                // fire when the finger lifts.
                if (Input.touches.ContainsKey(menuId))
                {
                    switch (Input.touches[menuId].State)
                    {
                        case Input.TouchState.Begin:
                            MenuButton._begin();
                            break;
                        case Input.TouchState.OnTouch:
                            MenuButton._onPress();
                            break;
                        case Input.TouchState.End:
                            MenuButton._end();
                            break;
                    }
                }
                if (Input.touches.ContainsKey(menu_SettingId))
                {
                    switch (Input.touches[menu_SettingId].State)
                    {
                        case Input.TouchState.Begin:
                            Menu_SettingButton._begin();
                            break;
                        case Input.TouchState.OnTouch:
                            Menu_SettingButton._onPress();
                            break;
                        case Input.TouchState.End:
                            Menu_SettingButton._end();
                            break;
                    }
                }
                if (Input.touches.ContainsKey(menu_RestartId))
                {
                    switch (Input.touches[menu_RestartId].State)
                    {
                        case Input.TouchState.Begin:
                            Menu_RestartButton._begin();
                            break;
                        case Input.TouchState.OnTouch:
                            Menu_RestartButton._onPress();
                            break;
                        case Input.TouchState.End:
                            Menu_RestartButton._end();
                            break;
                    }
                }
                if (Input.touches.ContainsKey(menu_HomeId))
                {
                    switch (Input.touches[menu_HomeId].State)
                    {
                        case Input.TouchState.Begin:
                            Menu_HomeButton._begin();
                            break;
                        case Input.TouchState.OnTouch:
                            Menu_HomeButton._onPress();
                            break;
                        case Input.TouchState.End:
                            Menu_HomeButton._end();
                            break;
                    }
                }

                if (Input.touches.ContainsKey(item_ShurikenId))
                {
                    switch (Input.touches[item_ShurikenId].State)
                    {
                        case Input.TouchState.Begin:
                            Item_ShurikenButton._begin();
                            break;
                        case Input.TouchState.OnTouch:
                            Item_ShurikenButton._onPress();
                            break;
                        case Input.TouchState.End:
                            Item_ShurikenButton._end();
                            break;
                    }
                }
                if (Input.touches.ContainsKey(item_HookId))
                {
                    switch (Input.touches[item_HookId].State)
                    {
                        case Input.TouchState.Begin:
                            Item_HookButton._begin();
                            break;
                        case Input.TouchState.OnTouch:
                            Item_HookButton._onPress();
                            break;
                        case Input.TouchState.End:
                            Item_HookButton._end();
                            break;
                    }
                }
                if (Input.touches.ContainsKey(item_ScrollId))
                {
                    switch (Input.touches[item_ScrollId].State)
                    {
                        case Input.TouchState.Begin:
                            Item_ScrollButton._begin();
                            break;
                        case Input.TouchState.OnTouch:
                            Item_ScrollButton._onPress();
                            break;
                        case Input.TouchState.End:
                            Item_ScrollButton._end();
                            break;
                    }
                }

                if (Input.touches.ContainsKey(scrollCommandId))
                {
                    switch (Input.touches[scrollCommandId].State)
                    {
                        case Input.TouchState.Begin:
                            ScrollCommandButton._begin();
                            break;
                        case Input.TouchState.OnTouch:
                            ScrollCommandButton._onPress();
                            break;
                        case Input.TouchState.End:
                            ScrollCommandButton._end();
                            break;
                    }
                }

                // The move touch is tracked so that it cannot later land on a button, but none of
                // its states trigger anything here.
                if (Input.touches.ContainsKey(moveId))
                {
                    switch (Input.touches[moveId].State)
                    {
                        case Input.TouchState.Begin:
                            break;
                        case Input.TouchState.OnTouch:
                            break;
                        case Input.TouchState.End:
                            break;
                    }
                }
                // Keyboard shortcuts call the same _end actions, but only once the fade-in is
                // complete. W keeps the stage check that hides Restart.
                if (Input.WasKeyPressed(Keys.I))
                {
                    Menu_end();
                }
                if (Input.WasKeyPressed(Keys.Q))
                {
                    Menu_Setting_end();
                }
                if (Input.WasKeyPressed(Keys.W) && player.stage.StageNumber / 100 != 1 && player.stage.StageNumber != 300)
                {
                    Menu_Restart_end();
                }
                if (Input.WasKeyPressed(Keys.E))
                {
                    Menu_Home_end();
                }
                if (Input.WasKeyPressed(Keys.A))
                {
                    Item_Shuriken_end();
                }
                if (Input.WasKeyPressed(Keys.S))
                {
                    Item_Hook_end();
                }
                if (Input.WasKeyPressed(Keys.D))
                {
                    Item_Scroll_end();
                }
            }
        }

		/// <summary>
		/// The fade advances here rather than in Update, by 16 per Draw call. Fading in from 0 to
		/// 192 therefore takes 12 drawn frames, and fading out takes the same.
		/// </summary>
		public override void Draw(SpriteBatch spritebatch)
        {
            colorValue += 16 * background_Invisibility_Diff;
            if (colorValue > 12 * 16)
            {
                colorValue = 12 * 16;
                background_Invisibility_Diff = 0;
            }
            // The level can drop below 0 only after Menu_end sets the direction to -1. The
            // fade-out ends by asking Input to switch back to the game UI.
            if (colorValue < 0)
            {
                colorValue = 0;
                background_Invisibility_Diff = 0;
                Input.NextUI = Input.UIState.Game;
            }

            // The left panel is a dark grey whose RGB is a quarter of the alpha, peaking at 48
            // with alpha 192. The right panel stays black and only its alpha changes.
            colorLeft.R = (byte)(colorValue/4);
            colorLeft.G = (byte)(colorValue/4);
            colorLeft.B = (byte)(colorValue/4);
            colorLeft.A = (byte)(colorValue);
            colorRight.A = (byte)colorValue;
            spritebatch.Draw(background, leftScreen, colorLeft);
            spritebatch.Draw(background, rightScreen, colorRight);

            // MenuButton is drawn in every fade state, so it stays visible during transitions.
            // Everything after the return below appears only once the menu has fully faded in.
            MenuButton.Draw(spritebatch);

            if (colorValue != 12 * 16) {
                return;
            }
            // Heart art is indexed by the truncated hp. The scroll gauge is indexed by MagicPoint
            // rounded to the nearest ten: 34 gives 39/10 = 3, and 35 gives 40/10 = 4.
            spritebatch.Draw(Art.Menu_Heart[(int)player.hp], new Rectangle((int)(menuUISizeX * 8.5), (int)(menuUISizeY * 6.5), menuUISizeX*6, menuUISizeX*6), Color.White);
            spritebatch.Draw(Art.Menu_Scroll[(int)(player.MagicPoint + 5.0f) / 10], new Rectangle((int)(menuUISizeX * 18.5), (int)(menuUISizeY * 6.5), menuUISizeX * 6, menuUISizeX * 6), Color.White);
            spritebatch.Draw(Art.Menu_Disc, new Rectangle((int)(menuUISizeX * 8.5), menuUISizeY * 15 , menuUISizeX * 4, menuUISizeX * 4), Color.SkyBlue);
            // The origin is set to half the measured text size, so the string is centred on its
            // point. The scale 0.8 * menuUISizeX / 16 works out to 0.8 at 1280 wide.
            spritebatch.DrawString(Art.UIFont, PickedMemoryCount, new Vector2(menuUISizeX * (20), menuUISizeX * (17)), 
                Color.White, 0.0f, Art.UIFont.MeasureString(PickedMemoryCount) / 2, 0.8f * menuUISizeX / 16, SpriteEffects.None, 0);

            // Draw MenuButtons
            Menu_SettingButton.Draw(spritebatch);
            // Same stage rule as in Update: stages 100 to 199 and stage 300 show no Restart
            // button.
            if (player.stage.StageNumber / 100 != 1 && player.stage.StageNumber != 300)
                Menu_RestartButton.Draw(spritebatch);
            Menu_HomeButton.Draw(spritebatch);

            // Draw ItemButtons
            switch (ItemManager.ActiveFlickItem)
            {
                // The active flick item gets its slot colour plus a highlight ring 8 units square,
                // offset by 4 units so it is centred horizontally on the same slot. The other two
                // buttons are reset to opaque white on every frame.
                case ItemManager.FlickItem.Shuriken:
                    Item_ShurikenButton.color = cursorColor[0];
                    Item_HookButton.color = Color.White;
                    Item_ScrollButton.color = Color.White;
                    spritebatch.Draw(Art.Menu_ItemCursor, new Rectangle(cursorPosition[0] - menuUISizeX * 4, menuUISizeY * 2, menuUISizeX * 8, menuUISizeX * 8), cursorColor[0]);
                    break;
                case ItemManager.FlickItem.GrapplingHook:
                    Item_ShurikenButton.color = Color.White;
                    Item_HookButton.color = cursorColor[1];
                    Item_ScrollButton.color = Color.White;
                    spritebatch.Draw(Art.Menu_ItemCursor, new Rectangle(cursorPosition[1] - menuUISizeX * 4, menuUISizeY * 2, menuUISizeX * 8, menuUISizeX * 8), cursorColor[1]);
                    break;
                case ItemManager.FlickItem.Magic:
                    Item_ShurikenButton.color = Color.White;
                    Item_HookButton.color = Color.White;
                    Item_ScrollButton.color = cursorColor[2];
                    spritebatch.Draw(Art.Menu_ItemCursor, new Rectangle(cursorPosition[2] - menuUISizeX * 4, menuUISizeY * 2, menuUISizeX * 8, menuUISizeX * 8), cursorColor[2]);
                    break;
            }
            Item_ShurikenButton.Draw(spritebatch);
            // Hook and scroll buttons appear only when owned, matching the conditions Update uses
            // before letting a touch claim them.
            if (GameData.Instance.ItemWeaponPickedUp)
                Item_HookButton.Draw(spritebatch);
            if (GameData.Instance.IsScrollAvailable)
                Item_ScrollButton.Draw(spritebatch);

            // Draw ScrollSelectButton
            if (GameData.Instance.IsScrollAvailable)
            {
                ScrollCommandButton.Draw(spritebatch);
                // The name is centred on its point by the half-size origin and drawn at scale
                // menuUISizeX / 16.
                spritebatch.DrawString(Art.UIFont, MagicName[shownScrollOrder], new Vector2(menuUISizeX * 60, menuUISizeY * 15), 
                    Color.White, 0.0f, Art.UIFont.MeasureString(MagicName[shownScrollOrder]) / 2, menuUISizeX / 16f, SpriteEffects.None, 0);
            }
            else
            {
                spritebatch.DrawString(Art.UIFont, "No Magic Available", new Vector2(menuUISizeX * 60, menuUISizeY * 27),
                    Color.White, 0.0f, Art.UIFont.MeasureString("No Magic Available") / 2, menuUISizeX / 16f, SpriteEffects.None, 0);
            }
        }

        public void Menu_begin()
        {
        }

        public void Menu_onPress()
        {
        }

        /// <summary>
        /// Closing does not switch UI immediately; it reverses the fade instead. Update stops
        /// accepting input as soon as colorValue leaves 192, and Draw switches to the game UI once
        /// the level passes 0.
        /// </summary>
        public void Menu_end()
        {
            Sound.UISE.Play();
            background_Invisibility_Diff = -1;            
        }

        public void Menu_Setting_begin()
        {
        }

        public void Menu_Setting_onPress()
        {
        }

        public void Menu_Setting_end()
        {
            Sound.UISE.Play();
            Input.NextUI = Input.UIState.Setting;
        }

        public void Menu_Restart_begin()
        {
        }

        public void Menu_Restart_onPress()
        {
        }

        /// <summary>
        /// PushPlayingEvent runs before the new event is pushed, so ReturnToStageSelectEvent sits
        /// on top of the stack when PlayStackTopEvent starts it.
        /// </summary>
        public void Menu_Restart_end()
        {
            Sound.UISE.Play();
            EventManager.PushPlayingEvent();
            EventManager.PushEvent(new ReturnToStageSelectEvent());
            EventManager.PlayStackTopEvent();
        }

        public void Menu_Home_begin()
        {
        }

        public void Menu_Home_onPress()
        {
        }

        /// <summary>
        /// Changes both the scene and the next UI state directly. Unlike Menu_end, this does not
        /// run the fade-out.
        /// </summary>
        public void Menu_Home_end()
        {
            Sound.UISE.Play();
            Game1.Instance.setScene(SceneFactory.SceneType.StartMenu);
            Input.NextUI = Input.UIState.StatMenu;
        }

        public void Item_Shuriken_begin()
        {
        }

        public void Item_Shuriken_onPress()
        {
        }

        /// <summary>
        /// Shuriken has no ownership check, so it can always be selected.
        /// </summary>
        public void Item_Shuriken_end()
        {
            Sound.UISE.Play();
            ItemManager.ActiveFlickItem = ItemManager.FlickItem.Shuriken;
        }

        public void Item_Hook_begin()
        {
        }

        public void Item_Hook_onPress()
        {
        }

        /// <summary>
        /// The ownership check is repeated here because the S key calls this handler without the
        /// touch gate in Update. The sound still plays when the hook is not owned, but the
        /// selection stays unchanged.
        /// </summary>
        public void Item_Hook_end()
        {
            Sound.UISE.Play();
            if (GameData.Instance.ItemWeaponPickedUp)
                ItemManager.ActiveFlickItem = ItemManager.FlickItem.GrapplingHook;
        }

        public void Item_Scroll_begin()
        {
        }

        public void Item_Scroll_onPress()
        {
        }

        /// <summary>
        /// As with the hook, the D key reaches this without the touch gate, so availability is
        /// checked again before Magic becomes the active item.
        /// </summary>
        public void Item_Scroll_end()
        {
            Sound.UISE.Play();
            if (GameData.Instance.IsScrollAvailable)
                ItemManager.ActiveFlickItem = ItemManager.FlickItem.Magic;
        }

        public void ScrollCommand_begin()
        {
        }

        public void ScrollCommand_onPress()
        {
        }

        /// <summary>
        /// Advances to the next owned scroll, wrapping after index 4. The guard ensures the
        /// do-while always has an owned slot to stop on. For example, with scrolls 1 and 3 owned
        /// and 3 shown, it steps to 4, then 0, then stops at 1. With a single owned scroll, it
        /// wraps back to that same one.
        /// </summary>
        public void ScrollCommand_end()
        {
            Sound.UISE.Play();
            if (GameData.Instance.ItemScrollPickedUp[0]||GameData.Instance.ItemScrollPickedUp[1]|| GameData.Instance.ItemScrollPickedUp[2]|| GameData.Instance.ItemScrollPickedUp[3]|| GameData.Instance.ItemScrollPickedUp[4])
            {
                do
                {
                    shownScrollOrder++;
                    shownScrollOrder %= 5;
                }
                while (!GameData.Instance.ItemScrollPickedUp[shownScrollOrder]);
                ScrollCommandButton.setTexure(Art.Menu_Magic[shownScrollOrder]);
            }
        }
    }
}
