/*
 * Shows a settings screen that fades in over a darkened background. On it the player picks a UI
 * size of 0, 1 or 2 and steps the BGM and SE volumes, then either saves the choices or puts the
 * old volumes back before fading out to the menu. Draw advances the fade in each call, and Update
 * only routes touches once the fade holds its full value of 192, so the two share colorValue and
 * Draw must run before input opens. Update binds each new touch to at most one button and calls
 * that button's begin, press or end delegate by touch state. Volume changes reach Sound at once,
 * while UISize and volumes reach SettingData only through Apply.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using SharedProject1.input;
using SharedProject1.sound;
using SharedProject1.stage;
using SharedProject1.util;
using SharedProject1.graphics;
using SharedProject1.entity;

namespace SharedProject1.ui
{
    /// <summary>
    /// Layout is built from baseSize, one eightieth of screen width, and baseSizeY, one forty-fifth
    /// of screen height, so positions keep their proportions at any resolution.
    /// </summary>
    class SettingUI : UI
    {
        private Texture2D background;
        private Texture2D shuriken;
        private Texture2D sword;
        private Texture2D hook;
        private Texture2D scroll;

        /// <summary>
        /// Bottom-row buttons; each acts only when its touch ends.
        /// </summary>
        private VirtualButton DefaultButton;
        private VirtualButton CancelButton;
        private VirtualButton ApplyButton;

        /// <summary>
        /// Square size pickers on the top row; releasing one sets UISize to 0, 1 or 2.
        /// </summary>
        private VirtualButton UISizeSmall;
        private VirtualButton UISizeMedium;
        private VirtualButton UISizeLarge;

        /// <summary>
        /// Arrow buttons that step the BGM and SE volumes and repeat while held.
        /// </summary>
        private VirtualButton BGMVolDowner;
        private VirtualButton BGMVolUpper;
        private VirtualButton SEVolDowner;
        private VirtualButton SEVolUpper;

        /// <summary>
        /// Covers the whole screen; the tinted background texture is stretched over it.
        /// </summary>
        private Rectangle leftScreen;

        /// <summary>
        /// Touch id that owns each button, or -1 when none does; a touch is bound when it first
        /// lands on a button and unbound once its id leaves Input.touches.
        /// </summary>
        private int DefaultId, CancelId, ApplyId;
        private int UISizeSmallId, UISizeMediumId, UISizeLargeId;
        private int BGMVolDownerId, BGMVolUpperId, SEVolDownerId, SEVolUpperId;
        /// <summary>
        /// Countdowns for the hold-to-repeat arrows, counted in OnTouch calls; see the onPress
        /// handlers.
        /// </summary>
        private int SEVolUpperTimer = BUTTONTIMER;
        private int SEVolDownerTimer = BUTTONTIMER;
        private int BGMVolUpperTimer = BUTTONTIMER;
        private int BGMVolDownerTimer = BUTTONTIMER;
        /// <summary>
        /// Number of OnTouch calls between repeated volume steps while an arrow is held.
        /// </summary>
        private const int BUTTONTIMER = 6;

        /// <summary>
        /// Tint for the background, rebuilt from colorValue in every Draw call.
        /// </summary>
        private Color colorLeft;
        /// <summary>
        /// Fade level from 0 to 192; 192 means fully shown and is the only value at which Update
        /// accepts touches.
        /// </summary>
        private int colorValue;
        public int[] cursorPosition;
        public Color[] cursorColor;
        public int cursor;
        public int selectedScrollOrder;
        public bool havePushedRestart;
        /// <summary>
        /// Step direction of the fade: 1 fades in, 0 holds, -1 fades out and returns to the menu on
        /// reaching 0.
        /// </summary>
        private int background_Invisibility_Diff;

        /// <summary>
        /// Row metrics: buttonHeight is five baseSize units and buttonMargin three baseSizeY units;
        /// every row's y is a sum of these.
        /// </summary>
        private int buttonHeight;
        private int buttonMargin;
        private int textAdjustment;

        /// <summary>
        /// Working values edited on this screen; they reach SettingData only through Apply.
        /// </summary>
        private int UISize;
        /// <summary>
        /// UISize restored by the Default button, the same value the Small picker sets.
        /// </summary>
        private const int UISizeDefault = 0;
        private int BGMVol;
        private int SEVol;

        /// <summary>
        /// Volumes as saved when the screen opened, put back into Sound by Cancel.
        /// </summary>
        private int oldBGMVol;
        private int oldSEVol;

        private int baseSizeY;

        private Rectangle UISizeSmallRect;

        /// <summary>
        /// Builds every button from screen-relative units and takes a snapshot of the saved
        /// settings. On a 1280x720 screen baseSize and baseSizeY are both 16, giving buttonHeight
        /// 80, buttonMargin 48 and textAdjustment 8.
        /// </summary>
        public SettingUI()
        {
            baseSize = (int)Game1.ScreenSize.X / 80;
            baseSizeY = (int)Game1.ScreenSize.Y / 45;

            buttonHeight = baseSize * 5;
            buttonMargin = baseSizeY * 3;
            textAdjustment = (int)(baseSize * 0.5);

            background = Art.MenuBackGround;
            shuriken = Art.Menu_Item1;
            sword = Art.Menu_Item2;
            hook = Art.Menu_Item3;
            scroll = Art.Menu_Item4;
            leftScreen = new Rectangle(0, 0, (int)Game1.ScreenSize.X, (int)Game1.ScreenSize.Y);
            colorLeft = new Color(0, 0, 0, 0);
            colorValue = 0;
            // Three x positions ten baseSize units apart starting at unit fifty; at baseSize 16
            // they are 800, 960 and 1120.
            cursorPosition = new int[3];
            for (int i = 0; i < 3; i++)
            {
                cursorPosition[i] = baseSize * 50 + baseSize * 10 * i;
            }
            cursorColor = new Color[3] { Color.Orange, Color.SkyBlue, Color.LightGreen };
            // Start fading in from full transparency.
            background_Invisibility_Diff = 1;

            UISizeSmallRect = new Rectangle(baseSize * 40, buttonMargin, baseSize * 30, buttonHeight);

            // Bottom row sits at y = buttonHeight*4 + buttonMargin*5, which is 560 at baseSize 16,
            // with Default, Cancel and Apply at x units 10, 40 and 60.
            DefaultButton = new VirtualButton(VirtualButton.Shape.Square,
                                               new Rectangle(baseSize * 10, buttonHeight * 4 + buttonMargin * 5, baseSize * 16, buttonHeight),
                                               Art.StartMenuSetting);
            DefaultButton.color = new Color(255, 255, 255, 0);
            DefaultButton.color = Color.BurlyWood;
            CancelButton = new VirtualButton(VirtualButton.Shape.Square,
                                               new Rectangle(baseSize * 40, buttonHeight * 4 + buttonMargin * 5, baseSize * 16, buttonHeight),
                                               Art.StartMenuSetting);
            CancelButton.color = new Color(255, 255, 255, 0);
            CancelButton.color = Color.DarkGoldenrod;
            ApplyButton = new VirtualButton(VirtualButton.Shape.Square,
                                               new Rectangle(baseSize * 60, buttonHeight * 4 + buttonMargin * 5, baseSize * 16, buttonHeight),
                                               Art.StartMenuSetting);
            ApplyButton.color = new Color(255, 255, 255, 0);
            ApplyButton.color = Color.DarkKhaki;

            // Size pickers are squares five units wide at x units 40, 55.5 and 71 on the row y =
            // buttonMargin*2; at baseSize 16 they start at x 640, 888 and 1136 with y 96.
            UISizeSmall = new VirtualButton(VirtualButton.Shape.Square,
                                        new Rectangle(baseSize * 40, buttonMargin * 2, baseSize * 5, baseSize * 5),
                                        Art.StartMenuSetting);
            UISizeSmall.color = new Color(255, 255, 255, 10);
            UISizeMedium = new VirtualButton(VirtualButton.Shape.Square,
                                        new Rectangle((int)(baseSize * 55.5), buttonMargin * 2, baseSize * 5, baseSize * 5),
                                        Art.StartMenuSetting);
            UISizeLarge = new VirtualButton(VirtualButton.Shape.Square,
                                        new Rectangle(baseSize * 71, buttonMargin * 2, baseSize * 5, baseSize * 5),
                                        Art.StartMenuSetting);

            // Volume arrows reuse the pickers' left and right columns; the BGM row is one
            // buttonHeight plus one margin below the size row, and the SE row is the same step
            // lower again (y 224 and 352 at baseSize 16).
            BGMVolDowner = new VirtualButton(VirtualButton.Shape.Square, new Rectangle(baseSize * 40, buttonMargin * 3 + buttonHeight, baseSize * 5, baseSize * 5), Art.VectorArrow);
            BGMVolUpper = new VirtualButton(VirtualButton.Shape.Square, new Rectangle(baseSize * 71, buttonMargin * 3 + buttonHeight, baseSize * 5, baseSize * 5), Art.VectorArrow);
            SEVolDowner = new VirtualButton(VirtualButton.Shape.Square, new Rectangle(baseSize * 40, buttonMargin * 4 + buttonHeight * 2, baseSize * 5, baseSize * 5), Art.VectorArrow);
            SEVolUpper = new VirtualButton(VirtualButton.Shape.Square, new Rectangle(baseSize * 71, buttonMargin * 4 + buttonHeight * 2, baseSize * 5, baseSize * 5), Art.VectorArrow);

            // Update calls these delegates when the bound touch is in the Begin, OnTouch or End
            // state.
            DefaultButton._begin = Default_begin;
            DefaultButton._onPress = Default_onPress;
            DefaultButton._end = Default_end;
            CancelButton._begin = Cancel_begin;
            CancelButton._onPress = Cancel_onPress;
            CancelButton._end = Cancel_end;
            ApplyButton._begin = Apply_begin;
            ApplyButton._onPress = Apply_onPress;
            ApplyButton._end = Apply_end;

            UISizeSmall._begin = UISizeSmall_begin;
            UISizeSmall._onPress = UISizeSmall_onPress;
            UISizeSmall._end = UISizeSmall_end;
            UISizeMedium._begin = UISizeMedium_begin;
            UISizeMedium._onPress = UISizeMedium_onPress;
            UISizeMedium._end = UISizeMedium_end;
            UISizeLarge._begin = UISizeLarge_begin;
            UISizeLarge._onPress = UISizeLarge_onPress;
            UISizeLarge._end = UISizeLarge_end;

            BGMVolDowner._begin = BGMVolDowner_begin;
            BGMVolDowner._onPress = BGMVolDowner_onPress;
            BGMVolDowner._end = BGMVolDowner_end;
            BGMVolUpper._begin = BGMVolUpper_begin;
            BGMVolUpper._onPress = BGMVolUpper_onPress;
            BGMVolUpper._end = BGMVolUpper_end;
            SEVolDowner._begin = SEVolDowner_begin;
            SEVolDowner._onPress = SEVolDowner_onPress;
            SEVolDowner._end = SEVolDowner_end;
            SEVolUpper._begin = SEVolUpper_begin;
            SEVolUpper._onPress = SEVolUpper_onPress;
            SEVolUpper._end = SEVolUpper_end;

            // Working values and the Cancel snapshot both start from SettingData, so Cancel puts
            // the saved volumes back into Sound.
            UISize = SettingData.Instance.UISize;
            oldBGMVol = SettingData.Instance.BGMVol;
            BGMVol = oldBGMVol;
            oldSEVol = SettingData.Instance.SEVol;
            SEVol = oldSEVol;
        }

        /// <summary>
        /// Binds new touches to buttons, then forwards each bound touch's state to its button's
        /// handlers.
        /// </summary>
        public override void Update()
        {
            base.Update();

            // While fading in or out every binding is dropped and input is ignored, so a touch
            // held across the fade cannot fire a button.
            if (colorValue != 192)
            {
                DefaultId = -1;
                CancelId = -1;
                ApplyId = -1;
                UISizeSmallId = -1;
                UISizeMediumId = -1;
                UISizeLargeId = -1;
                BGMVolDownerId = -1;
                BGMVolUpperId = -1;
                SEVolDownerId = -1;
                SEVolUpperId = -1;
                return;
            }

            // Unbind buttons whose touch is gone from Input.touches so a later touch can take
            // them.
            if (!Input.touches.ContainsKey(DefaultId))
            {
                DefaultId = -1;
            }
            if (!Input.touches.ContainsKey(CancelId))
            {
                CancelId = -1;
            }
            if (!Input.touches.ContainsKey(ApplyId))
            {
                ApplyId = -1;
            }
            if (!Input.touches.ContainsKey(UISizeSmallId))
            {
                UISizeSmallId = -1;
            }
            if (!Input.touches.ContainsKey(UISizeMediumId))
            {
                UISizeMediumId = -1;
            }
            if (!Input.touches.ContainsKey(UISizeLargeId))
            {
                UISizeLargeId = -1;
            }
            if (!Input.touches.ContainsKey(BGMVolDownerId))
            {
                BGMVolDownerId = -1;
            }
            if (!Input.touches.ContainsKey(BGMVolUpperId))
            {
                BGMVolUpperId = -1;
            }
            if (!Input.touches.ContainsKey(SEVolDownerId))
            {
                SEVolDownerId = -1;
            }
            if (!Input.touches.ContainsKey(SEVolUpperId))
            {
                SEVolUpperId = -1;
            }
            // moveId is the slot for a touch that landed on no button.
            if (!Input.touches.ContainsKey(moveId))
            {
                moveId = -1;
            }

            // Only touches that are unbound and not listed in Input.oldIds are tested. The else-if
            // chain binds a touch to at most one button, checked at Positions[0], in the order
            // Default, Cancel, Apply, size pickers, then the arrows; a button that already has an
            // owner is skipped.
            foreach (Input.TouchInfo info in Input.touches.Values)
            {
                if (info.Id != UISizeSmallId && info.Id != DefaultId && info.Id != CancelId && info.Id != ApplyId
                    && info.Id != UISizeMediumId && info.Id != UISizeLargeId && info.Id != BGMVolDownerId
                    && info.Id != BGMVolUpperId && info.Id != SEVolDownerId && info.Id != SEVolUpperId 
                    && info.Id != moveId && !Input.oldIds.Contains(info.Id))
                {  
                if (DefaultId == -1 && DefaultButton.IsPressed(info.Positions[0]))
                {
                    DefaultId = info.Id;
                }
                else if (CancelId == -1 && CancelButton.IsPressed(info.Positions[0]))
                {
                    CancelId = info.Id;
                }
                else if (ApplyId == -1 && ApplyButton.IsPressed(info.Positions[0]))
                {
                    ApplyId = info.Id;
                }
                else if (UISizeSmallId == -1 && UISizeSmall.IsPressed(info.Positions[0]))
                {
                    UISizeSmallId = info.Id;
                }
                else if (UISizeMediumId == -1 && UISizeMedium.IsPressed(info.Positions[0]))
                {
                    UISizeMediumId = info.Id;
                }
                else if (UISizeLargeId == -1 && UISizeLarge.IsPressed(info.Positions[0]))
                {
                    UISizeLargeId = info.Id;
                }
                else if (BGMVolDownerId == -1 && BGMVolDowner.IsPressed(info.Positions[0]))
                {
                    BGMVolDownerId = info.Id;
                }
                else if (BGMVolUpperId == -1 && BGMVolUpper.IsPressed(info.Positions[0]))
                {
                    BGMVolUpperId = info.Id;
                }
                else if (SEVolDownerId == -1 && SEVolDowner.IsPressed(info.Positions[0]))
                {
                    SEVolDownerId = info.Id;
                }
                else if (SEVolUpperId == -1 && SEVolUpper.IsPressed(info.Positions[0]))
                {
                    SEVolUpperId = info.Id;
                }
                    else if (moveId == -1)
                    {
                        moveId = info.Id;
                    }
                }
            }

            // A touch bound earlier in this call is dispatched in the same call.
            if (Input.touches.ContainsKey(DefaultId))
            {
                switch (Input.touches[DefaultId].State)
                {
                    case Input.TouchState.Begin:
                        DefaultButton._begin();
                        break;
                    case Input.TouchState.OnTouch:
                        DefaultButton._onPress();
                        break;
                    case Input.TouchState.End:
                        DefaultButton._end();
                        break;
                }
            }

            if (Input.touches.ContainsKey(CancelId))
            {
                switch (Input.touches[CancelId].State)
                {
                    case Input.TouchState.Begin:
                        CancelButton._begin();
                        break;
                    case Input.TouchState.OnTouch:
                        CancelButton._onPress();
                        break;
                    case Input.TouchState.End:
                        CancelButton._end();
                        break;
                }
            }

            if (Input.touches.ContainsKey(ApplyId))
            {
                switch (Input.touches[ApplyId].State)
                {
                    case Input.TouchState.Begin:
                        ApplyButton._begin();
                        break;
                    case Input.TouchState.OnTouch:
                        ApplyButton._onPress();
                        break;
                    case Input.TouchState.End:
                        ApplyButton._end();
                        break;
                }
            }

            if (Input.touches.ContainsKey(UISizeSmallId))
            {
                switch (Input.touches[UISizeSmallId].State)
                {
                    case Input.TouchState.Begin:
                        UISizeSmall._begin();
                        break;
                    case Input.TouchState.OnTouch:
                        UISizeSmall._onPress();
                        break;
                    case Input.TouchState.End:
                        Console.WriteLine("Small!");
                        UISizeSmall._end();
                        break;
                }
            }

            if (Input.touches.ContainsKey(UISizeMediumId))
            {
                switch (Input.touches[UISizeMediumId].State)
                {
                    case Input.TouchState.Begin:
                        UISizeMedium._begin();
                        break;
                    case Input.TouchState.OnTouch:
                        UISizeMedium._onPress();
                        break;
                    case Input.TouchState.End:
                        Console.WriteLine("Medium!");
                        UISizeMedium._end();
                        break;
                }
            }

            if (Input.touches.ContainsKey(UISizeLargeId))
            {
                switch (Input.touches[UISizeLargeId].State)
                {
                    case Input.TouchState.Begin:
                        UISizeLarge._begin();
                        break;
                    case Input.TouchState.OnTouch:
                        UISizeLarge._onPress();
                        break;
                    case Input.TouchState.End:
                        UISizeLarge._end();
                        break;
                }
            }

            if (Input.touches.ContainsKey(BGMVolDownerId))
            {
                switch (Input.touches[BGMVolDownerId].State)
                {
                    case Input.TouchState.Begin:
                        BGMVolDowner._begin();
                        break;
                    case Input.TouchState.OnTouch:
                        BGMVolDowner._onPress();
                        break;
                    case Input.TouchState.End:
                        BGMVolDowner._end();
                        break;
                }
            }

            if (Input.touches.ContainsKey(BGMVolUpperId))
            {
                switch (Input.touches[BGMVolUpperId].State)
                {
                    case Input.TouchState.Begin:
                        BGMVolUpper._begin();
                        break;
                    case Input.TouchState.OnTouch:
                        BGMVolUpper._onPress();
                        break;
                    case Input.TouchState.End:
                        BGMVolUpper._end();
                        break;
                }
            }

            if (Input.touches.ContainsKey(SEVolDownerId))
            {
                switch (Input.touches[SEVolDownerId].State)
                {
                    case Input.TouchState.Begin:
                        SEVolDowner._begin();
                        break;
                    case Input.TouchState.OnTouch:
                        SEVolDowner._onPress();
                        break;
                    case Input.TouchState.End:
                        SEVolDowner._end();
                        break;
                }
            }

            if (Input.touches.ContainsKey(SEVolUpperId))
            {
                switch (Input.touches[SEVolUpperId].State)
                {
                    case Input.TouchState.Begin:
                        SEVolUpper._begin();
                        break;
                    case Input.TouchState.OnTouch:
                        SEVolUpper._onPress();
                        break;
                    case Input.TouchState.End:
                        SEVolUpper._end();
                        break;
                }
            }


            // The touch in moveId is tracked, but none of its states trigger an action on this
            // screen.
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
        }
        /// <summary>
        /// Adds 16 per call before drawing, so fading in from 0 reaches 192 on the twelfth call and
        /// Update opens from then on; the next call overshoots to 208, which is clamped back to 192
        /// and stops the fade.
        /// </summary>
        public override void Draw(SpriteBatch spritebatch)
        {
            colorValue += 16 * background_Invisibility_Diff;
            if (colorValue > 192)
            {
                colorValue = 192;
                background_Invisibility_Diff = 0;
            }
            // Fading out from 192 passes 176 down to 0 and then -16, which is clamped to 0 and
            // switches Input.NextUI to the menu, thirteen calls after Cancel or Apply.
            if (colorValue < 0)
            {
                colorValue = 0;
                background_Invisibility_Diff = 0;
                Input.NextUI = Input.UIState.Menu;
            }
            // RGB is a quarter of alpha, so at full fade the background is drawn as 48,48,48 with
            // alpha 192, a dark translucent layer.
            colorLeft.R = (byte)((float)colorValue / 4);
            colorLeft.G = (byte)((float)colorValue / 4);
            colorLeft.B = (byte)((float)colorValue / 4);
            colorLeft.A = (byte)colorValue;
            spritebatch.Draw(background, leftScreen, colorLeft);
            // Controls are drawn only at full fade, the same window in which Update accepts
            // touches.
            if (colorValue != 192)
            {
                return;
            }

            // Arrows are centred on their buttons at 0.6 scale; the down buttons rotate the same
            // texture by pi so it points the other way.
            spritebatch.Draw(Art.VectorArrow, new Vector2(BGMVolDowner.rect.Center.X, BGMVolDowner.rect.Center.Y), null, Color.White, (float)Math.PI, new Vector2(Art.VectorArrow.Width / 2, Art.VectorArrow.Height / 2), Vector2.One * 0.6f, SpriteEffects.None, 0);
            spritebatch.Draw(Art.VectorArrow, new Vector2(BGMVolUpper.rect.Center.X, BGMVolUpper.rect.Center.Y), null, Color.White, 0, new Vector2(Art.VectorArrow.Width / 2, Art.VectorArrow.Height / 2), Vector2.One * 0.6f, SpriteEffects.None, 0);
            spritebatch.Draw(Art.VectorArrow, new Vector2(SEVolDowner.rect.Center.X, SEVolDowner.rect.Center.Y), null, Color.White, (float)Math.PI, new Vector2(Art.VectorArrow.Width / 2, Art.VectorArrow.Height / 2), Vector2.One * 0.6f, SpriteEffects.None, 0);
            spritebatch.Draw(Art.VectorArrow, new Vector2(SEVolUpper.rect.Center.X, SEVolUpper.rect.Center.Y), null, Color.White, 0, new Vector2(Art.VectorArrow.Width / 2, Art.VectorArrow.Height / 2), Vector2.One * 0.6f, SpriteEffects.None, 0);

            // Labels scale by baseSize/16, which is 1 on a 1280-wide screen, and are raised by
            // textAdjustment above their row's y.
            spritebatch.DrawString(Art.UIFont, "UI Size", new Vector2(baseSize * 10, (buttonMargin * 2) - textAdjustment), Color.White, 0, Vector2.Zero, (float)baseSize / 16, SpriteEffects.None, 0);
            spritebatch.DrawString(Art.UIFont, "BGM Volume", new Vector2(baseSize * 10, (buttonHeight + buttonMargin * 3) - textAdjustment), Color.White, 0, Vector2.Zero, (float)baseSize / 16, SpriteEffects.None, 0);
            spritebatch.DrawString(Art.UIFont, "SE Volume", new Vector2(baseSize * 10, (buttonHeight * 2 + buttonMargin * 4) - textAdjustment), Color.White, 0, Vector2.Zero, (float)baseSize / 16, SpriteEffects.None, 0);
            spritebatch.DrawString(Art.UIFont, "Default", new Vector2(baseSize * 10, (buttonHeight * 4 + buttonMargin * 5) - textAdjustment), Color.White, 0, Vector2.Zero, (float)baseSize / 16, SpriteEffects.None, 0);
            spritebatch.DrawString(Art.UIFont, "Cancel", new Vector2(baseSize * 40, (buttonHeight * 4 + buttonMargin * 5) - textAdjustment), Color.White, 0, Vector2.Zero, (float)baseSize / 16, SpriteEffects.None, 0);
            spritebatch.DrawString(Art.UIFont, "Apply", new Vector2(baseSize * 60, (buttonHeight * 4 + buttonMargin * 5) - textAdjustment), Color.White, 0, Vector2.Zero, (float)baseSize / 16, SpriteEffects.None, 0);

            // Values are centred on x unit 58, between the arrow columns, and on the vertical
            // middle of their row: buttonHeight*1.5 + buttonMargin*3 is 264 at baseSize 16, the
            // centre of the BGM arrows' 224 to 304 span.
            spritebatch.DrawString(Art.UIFont, BGMVol.ToString(), new Vector2(baseSize * 58, (int)(buttonHeight * 1.5 + buttonMargin * 3)), Color.White, 0, Art.UIFont.MeasureString(BGMVol.ToString()) / 2, 1, SpriteEffects.None, 0);//volume
            spritebatch.DrawString(Art.UIFont, SEVol.ToString(), new Vector2(baseSize * 58, (int)(buttonHeight * 2.5 + buttonMargin * 4)), Color.White, 0, Art.UIFont.MeasureString(SEVol.ToString()) / 2, 1, SpriteEffects.None, 0);
            // Size letters centre on their pickers, since x units 42.5, 58 and 73.5 are the picker
            // centres, and the current UISize is drawn orange.
            spritebatch.DrawString(Art.UIFont, "S", new Vector2((int)(baseSize * 42.5), (int)(buttonHeight * 0.5 + buttonMargin * 2)), UISize == 0 ? Color.Orange : Color.White, 0, Art.UIFont.MeasureString("S") / 2, 1, SpriteEffects.None, 0);
            spritebatch.DrawString(Art.UIFont, "M", new Vector2(baseSize * 58, (int)(buttonHeight * 0.5 + buttonMargin * 2)), UISize == 1 ? Color.Orange : Color.White, 0, Art.UIFont.MeasureString("M") / 2, 1, SpriteEffects.None, 0);
            spritebatch.DrawString(Art.UIFont, "L", new Vector2((int)(baseSize * 73.5), (int)(buttonHeight * 0.5 + buttonMargin * 2)), UISize == 2 ? Color.Orange : Color.White, 0, Art.UIFont.MeasureString("L") / 2, 1, SpriteEffects.None, 0);

        }

        /// <summary>
        /// A timer of 1 makes the first onPress step at once.
        /// </summary>
        public void BGMVolDowner_begin()
        {
            BGMVolDownerTimer = 1;
        }

        /// <summary>
        /// Hold-to-repeat: after begin sets 1, the first OnTouch call counts down to 0 and steps;
        /// the timer then restarts at 6, so five calls return early and the sixth steps again. The
        /// value is floored at 0 and pushed to Sound right away so the change is heard.
        /// </summary>
        public void BGMVolDowner_onPress()
        {
            if (--BGMVolDownerTimer > 0) return;
            BGMVolDownerTimer = BUTTONTIMER;
            BGMVol = Math.Max(0, BGMVol - 1);
            Sound.UISE.Play();
            Sound.BGMVolume = BGMVol;
        }

        /// <summary>
        /// Resetting here keeps a part-run countdown from carrying into the next press.
        /// </summary>
        public void BGMVolDowner_end()
        {
            BGMVolDownerTimer = BUTTONTIMER;
        }

        public void BGMVolUpper_begin()
        {
            BGMVolUpperTimer = 1;
        }

        /// <summary>
        /// Same repeat as the down arrow, capped at Sound.BGMMaxVolume.
        /// </summary>
        public void BGMVolUpper_onPress()
        {
            if (--BGMVolUpperTimer > 0) return;
            BGMVolUpperTimer = BUTTONTIMER;
            BGMVol = Math.Min(Sound.BGMMaxVolume, BGMVol + 1);
            Sound.UISE.Play();
            Sound.BGMVolume = BGMVol;
        }

        public void BGMVolUpper_end()
        {
            BGMVolUpperTimer = BUTTONTIMER;
        }

        public void SEVolDowner_begin()
        {
            SEVolDownerTimer = 1;
        }

        /// <summary>
        /// SE counterpart of the BGM down arrow, floored at 0 and applied to Sound.SEVolume at
        /// once.
        /// </summary>
        public void SEVolDowner_onPress()
        {
            if (--SEVolDownerTimer > 0) return;
            SEVolDownerTimer = BUTTONTIMER;
            SEVol = Math.Max(0, SEVol - 1);
            Sound.UISE.Play();
            Sound.SEVolume = SEVol;
        }

        public void SEVolDowner_end()
        {
            SEVolDownerTimer = BUTTONTIMER;
        }

        public void SEVolUpper_begin()
        {
            SEVolUpperTimer = 1;
        }

        /// <summary>
        /// Capped at Sound.SEMaxVolume.
        /// </summary>
        public void SEVolUpper_onPress()
        {
            if (--SEVolUpperTimer>0)return;
            SEVolUpperTimer = BUTTONTIMER;
            SEVol = Math.Min(Sound.SEMaxVolume, SEVol + 1);
            Sound.UISE.Play();
            Sound.SEVolume = SEVol;
        }

        public void SEVolUpper_end()
        {
            SEVolUpperTimer = BUTTONTIMER;
        }

        /// <summary>
        /// Default acts only on release; its begin and press handlers do nothing.
        /// </summary>
        public void Default_begin()
        {

        }

        public void Default_onPress()
        {

        }

        /// <summary>
        /// Resets the working values and applies the default volumes to Sound at once, but saves
        /// nothing; Apply or Cancel still decides what persists.
        /// </summary>
        public void Default_end()
        {
            Sound.UISE.Play();
            UISize = UISizeDefault;
            BGMVol = Sound.BGMDefaultVolume;
            Sound.BGMVolume = BGMVol;
            SEVol = Sound.SEDefaultVolume;
            Sound.SEVolume = SEVol;
        }

        public void Cancel_begin()
        {

        }

        public void Cancel_onPress()
        {

        }

        /// <summary>
        /// Puts the snapshot volumes back into Sound and starts the fade-out; nothing is written to
        /// SettingData.
        /// </summary>
        public void Cancel_end()
        {
            Sound.UISE.Play();
            Sound.BGMVolume = oldBGMVol;
            Sound.SEVolume = oldSEVol;
            background_Invisibility_Diff = -1;
        }

        public void Apply_begin()
        {

        }

        public void Apply_onPress()
        {

        }

        /// <summary>
        /// Copies the working values into SettingData and saves them, then starts the fade-out;
        /// Sound is not changed here and keeps whatever the arrows or Default last set.
        /// </summary>
        public void Apply_end()
        {
            Sound.UISE.Play();
            SettingData.Instance.UISize = UISize;
            SettingData.Instance.BGMVol = BGMVol;
            SettingData.Instance.SEVol = SEVol;
            SettingData.Instance.Save();
            background_Invisibility_Diff = -1;
        }

        public void UISizeSmall_begin()
        {

        }

        public void UISizeSmall_onPress()
        {

        }

        /// <summary>
        /// Small is size 0, equal to UISizeDefault; only the working value changes until Apply.
        /// </summary>
        public void UISizeSmall_end()
        {
            Sound.UISE.Play();
            UISize = 0;
        }

        public void UISizeMedium_begin()
        {

        }

        public void UISizeMedium_onPress()
        {

        }

        /// <summary>
        /// Medium is size 1.
        /// </summary>
        public void UISizeMedium_end()
        {
            Sound.UISE.Play();
            UISize = 1;
        }

        public void UISizeLarge_begin()
        {

        }

        public void UISizeLarge_onPress()
        {

        }

        /// <summary>
        /// Large is size 2, the highest value Draw highlights.
        /// </summary>
        public void UISizeLarge_end()
        {
            Sound.UISE.Play();
            UISize = 2;
        }
    }
}
