/*
 * Steps through a sprite's frame ids on a fractional tick counter and draws the current one. Each
 * Update adds Entity.PlaySpeed to frame modulo interval and moves id forward once per interval,
 * wrapping from endID back to loopID. The Draw overloads pass id to Sprite.Draw. SetLoopInfo
 * changes the id range while playing, and the Interval setter rescales the counter.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using SharedProject1;
using SharedProject1.entity;

namespace SharedProject1.graphics {
	class Animation {
		public Sprite sprite { get; private set; }
		private int startID, endID, loopID, interval, id;
		private float frame;
		private bool updatesId;
		public Animation(Sprite sprite,int interval, int startID, int endID, int loopID) {
			this.sprite = sprite;
			this.interval = interval;
			this.startID = startID;
			this.endID = endID;
			this.loopID = loopID;

			id = startID;
			frame = 0;
			updatesId = false;
		}
		/// <summary>
		/// Using startID as loopID makes the whole range from startID to endID repeat.
		/// </summary>
		public Animation(Sprite sprite, int interval, int startID, int endID) : this(sprite, interval, startID, endID, startID) { }
		/// <summary>
		/// Covers every frame of the sprite, 0 to NumFrame - 1.
		/// </summary>
		public Animation(Sprite sprite, int interval) : this(sprite, interval, 0, sprite.NumFrame - 1) { }
		public Animation() { }
		public void Update() {
			UpdateID();
			UpdateFrame();
		}
		void UpdateID() {
			// updatesId latches the advance so the id moves once per interval even while the frame
			// stays on its last integer for several ticks. A frame that wraps on this tick also
			// advances, so a PlaySpeed that skips interval - 1 still steps. An interval of 1
			// advances every call.
			if( (((int)frame >= interval - 1 || frame + Entity.PlaySpeed >= interval) && !updatesId) || interval == 1 ) {
				updatesId = true;
				id++;
				// Passing endID jumps back to loopID. For example, start 0, end 3 and loop 2 play
				// 0,1,2,3,2,3,2,...
				if( id == endID + 1 ) {
					id = loopID;
				}
			}
			// Clears the latch once the counter is back below its last integer, so the next
			// interval can advance again.
			if( (int)frame < interval - 1 ) {
				updatesId = false;
			}
		}
		void UpdateFrame() {
			// Crossing an integer boundary also clears the latch.
			if( (int)frame != (int)(frame + Entity.PlaySpeed) ) {
				updatesId = false;
			}
			// For example, interval 4, PlaySpeed 1.5 and frame 3 give 4.5 % 4 = 0.5.
			frame = (frame + Entity.PlaySpeed) % interval;
		}
		public void InitAnimation() {
			frame = 0;
			id = startID;
		}
		public void Draw(SpriteBatch spriteBatch, Vector2 position, Vector2 origin, SpriteEffects effect) {
			sprite.Draw(spriteBatch, position, id, origin, effect);
		}
		public void Draw(SpriteBatch spriteBatch, Vector2 position, Vector2 origin) {
			sprite.Draw(spriteBatch, position, id, origin);
		}
		public void Draw(SpriteBatch spriteBatch, Vector2 position, SpriteEffects effect) {
			sprite.Draw(spriteBatch, position, id, effect);
		}
		public void Draw(SpriteBatch spriteBatch, Vector2 position) {
			sprite.Draw(spriteBatch, position, id);
		}
		public static bool IsWithin(int value, int min, int max) {
			// Inclusive on both ends: min <= value <= max.
			return ((min <= value) && !(value > max));
		}
		public void SetLoopInfo(int startID, int endID, int loopID) {
			this.startID = startID;
			this.endID = endID;
			this.loopID = loopID;
			id = startID;
		}
		/// <summary>
		/// Keeps the current id but clamps it into [loopID, endID].
		/// </summary>
		public void SetLoopInfo(int endID, int loopID) {
			this.endID = endID;
			this.loopID = loopID;
			if( id < loopID ) {
				id = loopID;
			}
			if( endID < id ) {
				id = endID;
			}
		}

		public int Interval {
			get { return interval; }
			set {
				// Keeps the same fraction of the cycle. For example, frame 2 of interval 4 becomes
				// 4 when the interval is set to 8.
				frame = frame * value / interval;
				interval = value;
			}
		}
		public int currentId {
			get { return this.id; }
		}
	}
}
