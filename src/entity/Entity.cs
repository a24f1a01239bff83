using System;
using System.Linq;
using Microsoft.Xna.Framework;
using SharedProject1.stage;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.graphics;
using SharedProject1.entity.collision;

namespace SharedProject1.entity
{
    /// <summary>
    /// Base for every on-screen object. body is a box relative to position, and the edge lines and
    /// Body turn it into world coordinates.
    /// </summary>
    abstract class Entity
    {
        protected Sprite sprite;
        public Stage stage;

        public Vector2 position;
        /// <summary>
        /// Angle is 0 at up, with counter-clockwise positive.
        /// </summary>
        public float orientation;//0が上で、反時計回りを正とする
        protected Box body;
        /// <summary>
        /// Checked at the end of update; when true, the entity is removed.
        /// </summary>
        public bool isExpired; // update関数の最後にこれを検証し、trueだったら削除する
        public bool isAppeared; // 生成された情報（音・パーティクル）が登録されていたらtrue

        public abstract void Update();

        /// <summary>
        /// Bottom edge inset from the left corner by max(3 - shrink, 3) and from the right corner
        /// by max(3 + shrink, 3). Stage passes the mover's velocity as shrink, so the end it moves
        /// toward is pulled in by its speed: shrink -2 gives insets of 5 and 3, shrink 2 gives 3
        /// and 5. The inset keeps the edge from touching walls beside the feet.
        /// </summary>
        public Line FootLine(float shrink = 0)
        {
            return new Line(position + body.LeftBottom  + new Vector2(Math.Max( 3 - shrink,  3), 0), 
                            position + body.RightBottom + new Vector2(Math.Min(-3 - shrink, -3), 0));
        }

        /// <summary>
        /// Top edge, with the same inset rule as FootLine.
        /// </summary>
        public Line HeadLine(float shrink = 0)
        {
            return new Line(position + body.LeftTop  + new Vector2(Math.Max( 3 - shrink,  3), 0), 
                            position + body.RightTop + new Vector2(Math.Min(-3 - shrink, -3), 0));
        }

        /// <summary>
        /// Left edge, inset vertically by the same rule so it does not catch the floor or ceiling.
        /// </summary>
        public Line LeftLine(float shrink = 0)
        {
            return new Line(position + body.LeftTop    + new Vector2(0, Math.Max( 3 - shrink,  3)), 
                            position + body.LeftBottom + new Vector2(0, Math.Min(-3 - shrink, -3)));
        }

        public Line RightLine(float shrink = 0)
        {
            return new Line(position + body.RightTop    + new Vector2(0, Math.Max( 3 - shrink,  3)), 
                            position + body.RightBottom + new Vector2(0, Math.Min(-3 - shrink, -3)));
        }

        /// <summary>
        /// Returns a new box shifted by position, so changing it does not change body.
        /// </summary>
        public Box Body { 
            get {
		        return new Box(body.LeftTop + position, body.RightBottom + position);
            }
        }


        /// <summary>
        /// Default value; subclasses can overwrite it.
        /// </summary>
        public float radius = 16;

		public Entity(Stage stage)
		{
			this.position = new Vector2(0, 0);
			this.stage = stage;
		}

        public static float PlaySpeed { get; set; }

        /// <summary>
        /// Scale factors shared by every entity. Size is stored with MAGNIFICATION already applied.
        /// </summary>
        public static float MAGNIFICATION = 1;
        public static float SpriteMagnification = 1;


        /// <summary>
        /// MAGNIFICATION適用済みの数値を見れる
        /// </summary>
        public Vector2 Size { get; private set; }

        /// <summary>
        /// The change is accepted only when there is no sprite or the size fits inside one sprite
        /// chip; otherwise it is rejected with a log line. body is set only while it is still all
        /// zero, so a hit box set elsewhere is kept. For example, size (32, 48) gives LeftTop (-16,
        /// -24) and RightBottom (16, 24), a box centred on position.
        /// </summary>
        public void SetSize(Vector2 size){
            if (sprite==null || (size.X <= sprite.ChipWidth && size.Y <= sprite.ChipHeight)){
                Size = size;
                if (body.LeftTop == Vector2.Zero && body.RightBottom == Vector2.Zero) {
                    body.LeftTop = -size / 2;
                    body.RightBottom = size / 2;
                }
            } else {
                Console.WriteLine("Cannot change {0} size",ToString());
            }
        }

        /// <summary>
        /// Adds the new entity through the stage, so it joins the stage's update and draw lists.
        /// </summary>
        public void AddEntity(Entity entity){
            stage.Add(entity);
        }

        /// <summary>
        /// Assumes sprite is set. Subclasses without one must override this method.
        /// </summary>
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            sprite.Draw(spriteBatch, position);
        }
    }
}
