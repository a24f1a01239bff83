/*
 * Runs a 3x3 pattern-drawing gesture on a touch screen: while the game UI is in scroll attack mode
 * and its attack touch is down, Update records which grid points the finger passes over, and Draw
 * shows the links made so far. The path always starts at point 8, and each newly hit point is
 * joined to the last one in `order`. `order`, `lineTable` and each point's `isLinked` flag
 * together hold the path. Reset returns all three to that one-point start.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.entity.collision;
using SharedProject1.graphics;
using SharedProject1.input;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SharedProject1.ui
{
    class ScrollMagic
    {
        private ScrollPoint[] ScrollPoint = new ScrollPoint[9];
        private int baseSize = (int)Game1.ScreenSize.X / 80;

        /// <summary>
        /// タッチ判定が取られているか
        /// </summary>
        private bool[] isAvailable = new bool[9];

        private List<Vector2> passedPoint;
        private Vector2 firstPoint;

        /// <summary>
        /// タッチ位置表示の半径
        /// </summary>
        public int touchRadius = 24;
        public Rectangle touchPoint;


        bool[][] lineTable;
        int lastPointId;

        /// <summary>
        /// True while any point is still unentered; Update clears a point's flag the first time the
        /// path enters it.
        /// </summary>
        public bool isScrollPublished { get {
                for (int i = 0; i < isAvailable.Length; i++)
                    if (isAvailable[i]) return true;
                return false;
            } }

        private Color commandColor1 = new Color(97, 117, 242);
        private Color commandColor2 = new Color(97, 117, 242);

        private int radius;


        public ScrollMagic(int space,Vector2 center) {
            // Columns and rows are offset by -2, -1 or 0 times `space`, so the grid sits up and
            // left of `center` with point 8 on it; e.g. space 100, center (500,500) puts point 0
            // at (300,300) and point 4 at (400,400).
            for (int i = 0; i < 9; i++)
            {
                ScrollPoint[i] = new ScrollPoint(
                    (int)center.X + space * ((i % 3) - 2),
                    (int)center.Y + space * ((i / 3) - 2), i);
                isAvailable[i] = true;
            }
            order = "8";
            // Each ScrollPoint adds 64 to its fade per draw while the attack touch exists, and
            // subtracts 64 once it is gone.
            invisibilitysub = -64;


            lineTable = new bool[9][];
            for (int i = 0; i < 9; i++) lineTable[i] = new bool[9];
            lastPointId = -1;

            // 16 px at a screen width of 1280, scaled with width; connecting lines are half this
            // thick.
            radius = (int)(16 * Game1.ScreenSize.X / 1280);
        }
        public void Update()
        {
            if (((GameUI)Input.CurrentUI).attackMode != GameUI.AttackMode.Scroll || !Input.touches.ContainsKey(((GameUI)(Input.CurrentUI)).attackId))
                return;

            touchPoint = new Rectangle(
                (int)Input.touches[((GameUI)(Input.CurrentUI)).attackId].Positions[0].X - touchRadius,
                (int)Input.touches[((GameUI)(Input.CurrentUI)).attackId].Positions[0].Y - touchRadius,
                2 * touchRadius,
                2 * touchRadius);

            for (int i=0;i<9;i++)
            {
                // Tests the segment from Positions[0] to Positions[1], so a fast swipe still
                // catches points it crossed between frames. Only re-hitting the last point is
                // refused, so earlier points can be revisited.
                if(ScrollPoint[i].hit(Input.touches[((GameUI)(Input.CurrentUI)).attackId].Positions[0],Input.touches[((GameUI)(Input.CurrentUI)).attackId].Positions[1])&&!order.EndsWith(i.ToString())){
                    // Ids are single digits, so the last character is the previous point; e.g.
                    // order "84" and a hit on 1 sets both [1][4] and [4][1] and gives "841".
                    int o = int.Parse(order.Substring(order.Length-1));
                    lineTable[i][o] = true;
                    lineTable[o][i] = true;

                    lastPointId = i;
                    order += i.ToString();

                    isAvailable[i] = false;
                    ScrollPoint[i].isLinked = true;
                    Console.WriteLine(this.order);
                }
            }
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            if (((GameUI)Input.CurrentUI).attackMode != GameUI.AttackMode.Scroll)
                return;
            if (!Input.touches.ContainsKey(((GameUI)(Input.CurrentUI)).attackId))
                return;

            spriteBatch.Draw(Art.ScrollPoint, touchPoint, commandColor1);

            for (int i = 0; i < 9; i++)
            {
                // Starting j at i+1 visits each pair once, because the table is kept symmetric.
                for (int j = i+1; j < 9; j++)
                {
                    if (lineTable[i][j])
                    {
                        Primitives2D.DrawLine(spriteBatch,
                            ScrollPoint[i].position,
                            ScrollPoint[j].position,
                            commandColor2, radius/2);
                        Primitives2D.DrawLine(spriteBatch,
                            ScrollPoint[j].position,
                            ScrollPoint[i].position,
                            commandColor2, radius/2);
                    }
                }
            }
            // A line from the last point in the path to the finger, drawn in both directions like
            // the fixed links.
            Primitives2D.DrawLine(spriteBatch,
                ScrollPoint[int.Parse(order.Substring(order.Length - 1))].position,
                new Vector2(touchPoint.Center.X,touchPoint.Center.Y),
                commandColor2, radius/2);
            Primitives2D.DrawLine(spriteBatch,
                new Vector2(touchPoint.Center.X, touchPoint.Center.Y),
                ScrollPoint[int.Parse(order.Substring(order.Length - 1))].position,
                commandColor2, radius/2);

            // Drawn after the lines so the points sit on top.
            for (int i=0;i<9;i++)
                ScrollPoint[i].Draw(spriteBatch);
        }

        public void Reset()
        {
            order = "8";
            for (int i = 0; i < 9; i++)
                for (int j = 0; j < 9; j++)
                    lineTable[i][j] = false;
            for (int i=0;i<9;i++) { isAvailable[i] = true;ScrollPoint[i].isLinked = false; }

            // Marks the starting point 8 as linked, since every path begins there.
            ScrollPoint[8].isLinked = true;

        }

        public string order { get; private set; }
        public Vector2 position { get; private set; }

        public static int invisibilitysub { get; set; }
    }



}
