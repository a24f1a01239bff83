/*
 * An on-screen button shaped as a square or a circle within a rectangle. The constructor builds
 * the matching collision shape, and IsPressed tests a point against it. It also carries press
 * flags, a touch count and three handler delegates that start as console-printing defaults for
 * callers to replace. It draws its texture grayed while isTouchPressed is set, and draws nothing
 * while inactive.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using SharedProject1.entity.collision;
using SharedProject1.effect;
using SharedProject1.graphics;
using System;



namespace SharedProject1.ui {
    class VirtualButton {
        public enum Shape {
            Square, Circle
        }
        public PressBeginHandler _begin;
        public OnPressHandler _onPress;
        public PressEndHandler _end;
        public bool isActive { get; set; }
        public int howManyTouched { get; set; }
        public Rectangle rect { get; set; }
        public Color color { get; set; }

        private Shape shape;
        private Box box;
        private Circle circle;
        private Texture2D texture;

        public bool isMousePressed, isTouchPressed;
        private TouchCollection touchcollection;
        private TouchLocation touchLocation;
        private bool pressed;


        public int id;

        public VirtualButton(Shape shape, Rectangle rect, Texture2D texture) {
            this.shape = shape;
            this.rect = rect;
            color = new Color(255, 255, 255);
            howManyTouched = 0;
            isActive = true;

            if(shape == Shape.Square) {
                // The box spans the rectangle's top-left to bottom-right corners.
                box = new Box(new Vector2(rect.X, rect.Y), new Vector2(rect.X + rect.Width, rect.Y + rect.Height));
            } else {
                // The circle uses Width alone for the center coordinates and the radius: a rect at
                // (100, 200) with width 64 gives center (132, 232) and radius 32, so a non-square
                // rect is treated as width by width.
                circle = new Circle(new Vector2(rect.X + rect.Width / 2, rect.Y + rect.Width / 2), rect.Width / 2);
            }
            this.texture = texture;

            _begin = delegate () {
                Console.WriteLine("Default PressBegin Handler is called");
            };
            _onPress = delegate () {
                Console.WriteLine("Default OnPressed Handler is called");
            };
            _end = delegate () {
                Console.WriteLine("Default PressEnd Handler is called");
            };
        }

        public bool IsPressed(Vector2 pos) {
            // Only the shape built in the constructor is tested, so the other, unset shape field
            // is never used.
            if(shape== Shape.Square && Collision.on(pos, box)) {
                return true;
            } else if(shape == Shape.Circle && Collision.on(pos, circle)) {
                return true;
            }
            return false;
        }

        public bool isFingerInButtonRect() {
            // Always false for a square button, wherever the touch is.
            return shape == Shape.Circle && Collision.on(touchLocation.Position, circle);
        }

        public void Draw(SpriteBatch spriteBatch) {
            if (isActive) {
                if (shape == Shape.Square) {
                    // Square buttons use color when not pressed; circles always use white.
                    spriteBatch.Draw(texture, rect, isTouchPressed ? Color.Gray : color);
                } else {
                    spriteBatch.Draw(texture, rect, isTouchPressed ? Color.Gray : Color.White);
                }

            }
        }

        public void setTexure(Texture2D texture) {
            this.texture = texture;
        }
    }
}
