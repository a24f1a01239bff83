/*
 * Gathers keyboard, mouse and touch input once per frame and owns the active UI screen that most
 * pointer queries are forwarded to. Init must run before the first Update, and CurrentUI must
 * already be set, because Update calls into it unconditionally. Each Update first applies any
 * screen change requested through NextUI, then lets CurrentUI update, and only afterwards
 * refreshes keyboard, mouse and touch state, so the UI reads input captured during the previous
 * call. Mouse and touch positions are kept as short histories, newest at index zero.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using SharedProject1.entity.mover.item;
using SharedProject1.ui;




namespace SharedProject1.input
{

    internal static class Input
    {
        /// <summary>
        /// Length of every position history for the mouse and each touch; with 10 entries,
        /// Positions[9] holds the position from nine updates earlier.
        /// </summary>
        public static readonly int MOUSE_DELAY_FRAME = 10;
        /// <summary>
        /// Screen change requested by other code; Update applies it at the start of its next call
        /// and resets it to None, so several requests before that collapse to the last one.
        /// </summary>
        public static UIState NextUI;
        public static UI CurrentUI;
        public static int StageNumber { get; private set; }
        /// <summary>
        /// Update moves keyboardState into lastKeyboardState before reading a new snapshot, which
        /// is what lets the Was* methods detect edges.
        /// </summary>
        private static KeyboardState keyboardState;
        private static KeyboardState lastKeyboardState;

        public static TouchCollection touchCollection;
        /// <summary>
        /// Tracked touches keyed by touch id; a touch that leaves the panel is kept with State End
        /// until the following update removes it.
        /// </summary>
        public static ConcurrentDictionary<int, TouchInfo> touches;

        public static MouseInfo mouseInfo;


        /// <summary>
        /// Per-touch record of recent positions plus a three-stage state derived from
        /// TouchLocationState.
        /// </summary>
        public class TouchInfo
        {
            public int Id;
            public Vector2[] Positions;
            public TouchState State, lastState;

            public TouchInfo(TouchLocation location)
            {
                Id = location.Id;
                Positions = new Vector2[MOUSE_DELAY_FRAME];
                // Every slot starts at the first position, so differences across the history stay
                // zero until the finger moves.
                for (var i = 0; i < MOUSE_DELAY_FRAME; i++)
                {
                    Positions[i] = location.Position;
                }

                State = TouchState.Begin;
            }

            public void Update(TouchLocation location)
            {
                // Keeps the previous state so callers can compare it with the new one.
                lastState = State;
                // Older samples shift toward the end; the oldest falls off and slot 0 receives the
                // new position.
                for (var i = MOUSE_DELAY_FRAME - 1; i > 0; i--)
                {
                    Positions[i] = Positions[i - 1];
                }

                Positions[0] = location.Position;

                switch (location.State)
                {
                    case TouchLocationState.Invalid:
                    case TouchLocationState.Released:
                        State = TouchState.End;
                        break;
                    case TouchLocationState.Pressed:
                        State = TouchState.Begin;
                        break;
                    case TouchLocationState.Moved:
                        State = TouchState.OnTouch;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Tracks the left button as a four-stage click cycle and a cursor history, read from
        /// Mouse.GetState on each Update.
        /// </summary>
        public class MouseInfo
        {
            public Vector2[] Positions;
            public MouseClickState State;

            public MouseInfo()
            {
                Positions = new Vector2[MOUSE_DELAY_FRAME];
                for (var i = 0; i < MOUSE_DELAY_FRAME; i++)
                {
                    Positions[i] = Vector2.Zero;
                }

                // Starting at End means the first Update yields Begin if the button is already
                // held, otherwise None.
                State = MouseClickState.End;
            }

            public void Update()
            {
                var mouseState = Mouse.GetState();
                // Example: button held for three updates then released gives Begin, OnClicked,
                // OnClicked, End, None; Begin and End each last exactly one update.
                switch (State)
                {
                    case MouseClickState.None:
                        State = mouseState.LeftButton == ButtonState.Pressed
                            ? MouseClickState.Begin
                            : MouseClickState.None;
                        break;
                    case MouseClickState.Begin:
                        State = mouseState.LeftButton == ButtonState.Pressed
                            ? MouseClickState.OnClicked
                            : MouseClickState.End;
                        break;
                    case MouseClickState.OnClicked:
                        State = mouseState.LeftButton == ButtonState.Pressed
                            ? MouseClickState.OnClicked
                            : MouseClickState.End;
                        break;
                    case MouseClickState.End:
                        State = mouseState.LeftButton == ButtonState.Pressed
                            ? MouseClickState.Begin
                            : MouseClickState.None;
                        break;
                }

                // On a new press every entry is reset to the current position, so after the shift
                // below the history does not span the jump from where the cursor was.
                if (State == MouseClickState.Begin)
                {
                    for (var i = 0; i < MOUSE_DELAY_FRAME; i++)
                    {
                        Positions[i] = new Vector2(mouseState.X, mouseState.Y);
                    }
                }

                for (var i = MOUSE_DELAY_FRAME - 1; i > 0; i--)
                {
                    Positions[i] = Positions[i - 1];
                }

                Positions[0] = new Vector2(mouseState.X, mouseState.Y);
            }
        }


        /// <summary>
        /// None while idle, Begin on the first pressed update, OnClicked while still held, End on
        /// the first released update.
        /// </summary>
        public enum MouseClickState
        {
            None,
            Begin,
            OnClicked,
            End
        }

        /// <summary>
        /// Begin comes from Pressed, OnTouch from Moved, End from Released or Invalid or from the
        /// touch vanishing from the panel.
        /// </summary>
        public enum TouchState
        {
            Begin,
            OnTouch,
            End
        }

        public enum UIState
        {
            None,
            Blank,
            Game,
            Menu,
            StatMenu,
            Setting
        }


        /// <summary>
        /// Creates the shared collections and sets the default flick and tap items; Update
        /// dereferences touches, mouseInfo and oldIds, so this must run first.
        /// </summary>
        public static void Init()
        {
            touches = new ConcurrentDictionary<int, TouchInfo>();
            mouseInfo = new MouseInfo();
            ItemManager.ActiveFlickItem = ItemManager.FlickItem.Shuriken;
            ItemManager.ActiveTapItem = ItemManager.TapItem.NinjaSword;
            NextUI = UIState.None;
            oldIds = new List<int>();
        }

        public static void Update()
        {
           
            // A switch keeps the existing player on the new UI, except the start menu, which is
            // created without one; each switch also records the touch ids active at that moment in
            // oldIds.
            switch (NextUI)
            {
                case  UIState.Game :
                    CurrentUI = new GameUI {player = CurrentUI.player};
                    NextUI = UIState.None;
                    oldIds = touches.Keys.ToList();
                    Console.WriteLine(oldIds.ToString());
                    Console.WriteLine("UI is Game");
                    break;
                case  UIState.Menu:
                    CurrentUI = new MenuUI {player = CurrentUI.player};
                    NextUI = UIState.None;
                    oldIds = touches.Keys.ToList();
                    Console.WriteLine(oldIds.ToString());
                    Console.WriteLine("UI is Menu");
                    break;
                case UIState.StatMenu:
                    CurrentUI = new StartMenuUI();
                    NextUI = UIState.None;
                    oldIds = touches.Keys.ToList();
                    Console.WriteLine(oldIds.ToString());
                    Console.WriteLine("UI is StartMenu");
                    break;
                case UIState.Setting:
                    CurrentUI = new SettingUI {player = CurrentUI.player};
                    NextUI = UIState.None;
                    oldIds = touches.Keys.ToList();
                    Console.WriteLine(oldIds.ToString());
                    Console.WriteLine("UI is Setting");
                    break;
                case UIState.Blank:
                    CurrentUI = new BlankUI {player = CurrentUI.player};
                    NextUI = UIState.None;
                    oldIds = touches.Keys.ToList();
                    Console.WriteLine(oldIds.ToString());
                    Console.WriteLine("UI is Blank");
                    break;
                case UIState.None:
                    break;
            }
            // Runs before the input refresh below, so the UI sees state captured in the previous
            // Update.
            CurrentUI.Update();

            // Rotating snapshots here makes WasKeyPressed true for exactly one Update per press,
            // as long as Update runs once per frame.
            lastKeyboardState = keyboardState;
            keyboardState = Keyboard.GetState();

            mouseInfo.Update();
          
             touchCollection = TouchPanel.GetState();
            // A tracked id missing from the panel is marked End, and if it was already End it is
            // removed, so every lost touch gets one End update before removal.
            if (touches.Count > 0)
            {
                foreach (var id in touches.Keys)
                {
                    if (!touchCollection.FindById(id, out dummyLocation))
                    {
                        if (touches[id].State == TouchState.End)
                        {
                            TouchInfo info;
                            touches.TryRemove(id, out info);
                        }
                        else
                        {
                            touches[id].State = TouchState.End;
                        }
                    }
                }
            }

            // Known ids update their history and state; new ids start a fresh TouchInfo in Begin.
            foreach (var location in touchCollection)
            {
                if (touches.ContainsKey(location.Id))
                {
                    touches[location.Id].Update(location);
                }
                else
                {
                    touches.TryAdd(location.Id, new TouchInfo(location));
                }
            }
            
           
        }

        /// <summary>
        /// True only on the update where the key went from up to down.
        /// </summary>
        public static bool WasKeyPressed(Keys key)
        {
            return lastKeyboardState.IsKeyUp(key) && keyboardState.IsKeyDown(key);
        }

        public static bool WasKeyReleased(Keys key)
        {
            return lastKeyboardState.IsKeyDown(key) && keyboardState.IsKeyUp(key);
        }

        public static bool IsKeyPressed(Keys key)
        {
            return keyboardState.IsKeyDown(key);
        }

        public static Vector2 GetMousePosition()
        {
            return CurrentUI.GetMousePosition();
        }

        public static Vector2 GetMouseVelocity()
        {
            return CurrentUI.GetMouseVelocity();
        }

        /// <summary>
        /// Adds the UI's direction to arrow or H, J, K, L keys; opposite keys cancel and Y grows
        /// downward. Example: Left and Up with no UI input gives (-1, -1), not normalized.
        /// </summary>
        public static Vector2 GetMovementDirection()
        {
            var direction = Vector2.Zero;
            direction += CurrentUI.GetMovementDirection();
            if (keyboardState.IsKeyDown(Keys.Left) || keyboardState.IsKeyDown(Keys.H))
            {
                direction.X--;
            }

            if (keyboardState.IsKeyDown(Keys.Right) || keyboardState.IsKeyDown(Keys.L))
            {
                direction.X++;
            }

            if (keyboardState.IsKeyDown(Keys.Up) || keyboardState.IsKeyDown(Keys.K))
            {
                direction.Y--;
            }

            if (keyboardState.IsKeyDown(Keys.Down) || keyboardState.IsKeyDown(Keys.J))
            {
                direction.Y++;
            }

            return direction;
        }

        /// <summary>
        /// Same combination from the previous keyboard snapshot and the UI's previous direction, so
        /// comparing both reveals a change.
        /// </summary>
        public static Vector2 GetLastMovementDirection()
        {
            var direction = Vector2.Zero;
            direction += CurrentUI.GetLastMovementDirection();
            if (lastKeyboardState.IsKeyDown(Keys.Left) || lastKeyboardState.IsKeyDown(Keys.H))
            {
                direction.X--;
            }

            if (lastKeyboardState.IsKeyDown(Keys.Right) || lastKeyboardState.IsKeyDown(Keys.L))
            {
                direction.X++;
            }

            if (lastKeyboardState.IsKeyDown(Keys.Up) || lastKeyboardState.IsKeyDown(Keys.K))
            {
                direction.Y--;
            }

            if (lastKeyboardState.IsKeyDown(Keys.Down) || lastKeyboardState.IsKeyDown(Keys.J))
            {
                direction.Y++;
            }

            return direction;
        }

        public static Vector2 GetMovementDirectionBySwipe()
        {
            return CurrentUI.GetMovementDirectionBySwipe();
        }

        public static bool WasMouseClicked()
        {
            return CurrentUI.WasMouseClicked();
        }

        public static bool IsMouseClicked()
        {
            return CurrentUI.IsMouseClicked();
        }

        public static void SetStageNum(int stageNum)
        {
            StageNumber = stageNum;
        }

        public static void DrawVirtualButtons(SpriteBatch spriteBatch)
        {
            CurrentUI.DrawVirtualButtons(spriteBatch);
        }

        public static List<int> oldIds;
        /// <summary>
        /// Receives FindById's out value in Update; only the boolean result is used.
        /// </summary>
        public static TouchLocation dummyLocation;
    }
}
