/*
 * A start screen shows a two-sided card that flips over TIMER_MAX ticks after a horizontal swipe
 * or the Z key. During the flip the card shrinks to zero width and grows back, and the side shown
 * toggles at the halfway tick. Update hands each fresh touch to one of three virtual buttons or to
 * the swipe tracker, then calls that button's begin, onPress or end handler according to the touch
 * state. Keyboard keys call the same end handlers. Draw counts the timer down, so flip progress
 * depends on Draw calls. The Reset and Start handlers move state between Reversed and
 * ResetConfirmation, start the game or wipe saved data.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SharedProject1;
using SharedProject1.effect.stage.signboard;
using SharedProject1.graphics;
using SharedProject1.scene;
using SharedProject1.sound;
using SharedProject1.ui;
using SharedProject1.util;
using System;

namespace SharedProject1.input {
	class StartMenuUI:UI {
		/// <summary>
		/// Flip length in Draw ticks. The side shown toggles at TIMER_MAX / 2.
		/// </summary>
		private int TIMER_MAX = 40;
		/// <summary>
		/// Per-tick alpha step for the swipe prompt. Its sign flips at 255 and at 48.
		/// </summary>
		private int dAlpha = 4;
		float timer;
		/// <summary>
		/// Fraction of full width used for the card and button labels during a flip.
		/// </summary>
		float widthCoefficient;
		float speed = 1.0f;
		int alpha;
		StartMenuState state;

		/// <summary>
		/// Touch ids owned by each button, -1 when none owns a touch.
		/// </summary>
		int ResetId;
		int StartId;
		int SoundRoomId;
		VirtualButton ResetButton;
		VirtualButton StartButton;
		VirtualButton SoundRoomButton;
		RenderTarget2D ResetTarget;
		RenderTarget2D StartTarget;
		RenderTarget2D CancelTarget;
		RenderTarget2D SureTarget;

		public StartMenuUI() {
			// Layout unit is a sixteenth of screen width. On a 1280-wide screen it is 80, so the
			// Reset and Start buttons are 480 by 160 at x = 400, centred across the 16 units.
			baseSize = (int)Game1.ScreenSize.X / 16;
			timer = 0;
			state = StartMenuState.Default;
			widthCoefficient = 1f;
			ResetButton = new VirtualButton(VirtualButton.Shape.Square, new Rectangle(baseSize*5, (int)(Game1.ScreenSize.Y / 3 - baseSize * 1.5), baseSize * 6, baseSize*2), Art.StartMenuSetting);
			ResetButton.color = Color.Yellow;
			ResetButton._begin = new PressBeginHandler(Reset_begin);
			ResetButton._onPress = new OnPressHandler(Reset_onPress);
			ResetButton._end = new PressEndHandler(Reset_end);

			StartButton = new VirtualButton(VirtualButton.Shape.Square, new Rectangle(baseSize*5, (int)(Game1.ScreenSize.Y*2 / 3 - baseSize * 0.5), baseSize * 6, baseSize*2), Art.StartMenuSetting);
			StartButton.color = Color.Turquoise;
			StartButton._begin = new PressBeginHandler(Start_begin);
			StartButton._onPress = new OnPressHandler(Start_onPress);
			StartButton._end = new PressEndHandler(Start_end);

			SoundRoomButton = new VirtualButton(VirtualButton.Shape.Square, new Rectangle((int)(baseSize * 0.5), (int)(Game1.ScreenSize.Y - baseSize * 2.5), baseSize * 2, baseSize * 2), Art.SoundRoomButton);
			SoundRoomButton.color = Color.White;
			SoundRoomButton._begin = new PressBeginHandler(SoundRoom_begin);
			SoundRoomButton._onPress = new OnPressHandler(SoundRoom_onPress);
			SoundRoomButton._end = new PressEndHandler(SoundRoom_end);


			// The labels are pre-rendered to textures so they can be squeezed horizontally with
			// the card.
			ResetTarget = CreateComposedImage("Data Reset");
			StartTarget = CreateComposedImage("Game Start");
			CancelTarget = CreateComposedImage("Cancel");
			SureTarget = CreateComposedImage("DELETE ALL SAVEDATAs");
		}

		public override void Update() {
			// While a flip runs, all touch ownership is dropped and input is ignored, so no button
			// fires mid-flip.
			if(timer != 0 ) {
				moveId = -1;
				ResetId = -1;
				StartId = -1;
				SoundRoomId = -1;
				return;
			}
			// Frees any owner whose touch has disappeared.
			if( !Input.touches.ContainsKey(moveId) ) {
				moveId = -1;
			}
			if(!Input.touches.ContainsKey(ResetId)) {
				ResetId = -1;
			}
			if( !Input.touches.ContainsKey(StartId) ) {
				StartId = -1;
			}
			// Also frees the sound room touch while fewer than NUM_OF_ALL_CD memories are picked.
			if( !Input.touches.ContainsKey(SoundRoomId) || GameData.Instance.PickedMemoryCount < GameData.NUM_OF_ALL_CD) {
				SoundRoomId = -1;
			}

			foreach( var t in Input.touches.Values ) {
				// Only unowned touches whose ids are not in Input.oldIds are assigned.
				if( t.Id == moveId || t.Id == ResetId || t.Id == StartId || t.Id == SoundRoomId || Input.oldIds.Contains(t.Id) ) {
					continue;
				}
				// Priority runs Reset, Start, sound room, then swipe. Reset and Start can only be
				// claimed once the card shows its back (state not Default). A touch on none of
				// them becomes the swipe tracker if that slot is free.
				if( ResetId == -1 && ResetButton.IsPressed(t.Positions[0]) && state != StartMenuState.Default ) {
					ResetId = t.Id;
				} else if( StartId == -1 && StartButton.IsPressed(t.Positions[0]) && state != StartMenuState.Default ) {
					StartId = t.Id;
				}else if(SoundRoomId == -1 && SoundRoomButton.IsPressed(t.Positions[0]) && GameData.Instance.PickedMemoryCount >= GameData.NUM_OF_ALL_CD) {
					SoundRoomId = t.Id;
				} else if( moveId == -1 ) {
					moveId = t.Id;
				}
			}
			if( Input.touches.ContainsKey(ResetId) ) {
				switch( Input.touches[ResetId].State ) {
					case Input.TouchState.Begin:
						ResetButton._begin();
						break;
					case Input.TouchState.OnTouch:
						ResetButton._onPress();
						break;
					case Input.TouchState.End:
						ResetButton._end();
						break;
				}

			}
			if( Input.touches.ContainsKey(StartId) ) {
				switch( Input.touches[StartId].State ) {
					case Input.TouchState.Begin:
						StartButton._begin();
						break;
					case Input.TouchState.OnTouch:
						StartButton._onPress();
						break;
					case Input.TouchState.End:
						StartButton._end();
						break;
				}

			}
			if(Input.touches.ContainsKey(SoundRoomId)) {
				switch(Input.touches[SoundRoomId].State) {
					case Input.TouchState.Begin:
						SoundRoomButton._begin();
						break;
					case Input.TouchState.OnTouch:
						SoundRoomButton._onPress();
						break;
					case Input.TouchState.End:
						SoundRoomButton._end();
						break;
				}
			}
			if( Input.touches.ContainsKey(moveId) ) {
				switch( Input.touches[moveId].State ) {
					case Input.TouchState.End:
						// A swipe flips the card when the horizontal distance between the two
						// position samples is over a fifth of screen width, for example more than
						// 256 px at 1280 wide.
						if( Math.Abs(Input.touches[moveId].Positions[0].X - Input.touches[moveId].Positions[Input.MOUSE_DELAY_FRAME-1].X) > Game1.ScreenSize.X / 5 ) {
							timer = TIMER_MAX;
							Sound.UISE2.Play();
						}
						break;
				}
			}
			// Flips without the swipe sound.
			if(Input.WasKeyPressed(Keys.Z)) {
				timer = TIMER_MAX;
			}
			if( Input.WasKeyPressed(Keys.X) ) {
				Start_end();
			}
			if( Input.WasKeyPressed(Keys.C) ) {
				Reset_end();
			}
			if( Input.WasKeyPressed(Keys.S) ) {
				SoundRoom_end();
			}
			if( Input.WasKeyPressed(Keys.LeftShift) ) {
				speed = speed == 1.0f ? 0.2f : 1.0f;
			}
		}

		public override void Draw(SpriteBatch spriteBatch) {
			// The background is scaled to screen height with its aspect ratio kept, then centred
			// horizontally.
			int backwidth = Art.StartMenuBack.Width * (int)Game1.ScreenSize.Y / Art.StartMenuBack.Height;
			spriteBatch.Draw(Art.StartMenuBack, new Rectangle((int)Game1.ScreenSize.X / 2 - backwidth / 2, 0, backwidth, (int)Game1.ScreenSize.Y), Color.White);
			DrawReversibleWall(spriteBatch);
			if( GameData.Instance.PickedMemoryCount >= GameData.NUM_OF_ALL_CD ) {
				SoundRoomButton.Draw(spriteBatch);
			}
		}
		void DrawReversibleWall(SpriteBatch spriteBatch) {
			widthCoefficient = 1f;
			// The flip counts down here, once per Draw call, clamped at 0.
			timer = Math.Max(0, (timer - 1));
			if( timer > 0 ) {
				if( timer > TIMER_MAX / 2) {
					widthCoefficient = ease(timer);
				} else {
					// Only Default and Reversed toggle, so ResetConfirmation survives a flip. With
					// TIMER_MAX 40, ticks 39..21 shrink the card, 20 swaps the side, and 20..1
					// grow it back.
					if(timer == TIMER_MAX / 2) {
						switch(state) {
							case StartMenuState.Default:
								state = StartMenuState.Reversed;
								break;
							case StartMenuState.Reversed:
								state = StartMenuState.Default;
								break;
						}
					}
					widthCoefficient = ease(timer);
				}
			}
			var frontwidth = Art.StartMenuFront.Width * Game1.ScreenSize.Y / Art.StartMenuFront.Height;
			frontwidth = frontwidth * widthCoefficient;

			if( state == StartMenuState.Reversed ) {
				spriteBatch.Draw(
				Art.StartMenuSetting,
				new Rectangle(
					(int)(Game1.ScreenSize.X / 2f - frontwidth / 2f), 0, (int)frontwidth, (int)Game1.ScreenSize.Y
				),
				new Color(52, 45, 45)
				);
				// The labels shrink with the same coefficient around each button's centre.
				spriteBatch.Draw(ResetTarget, ExtendRectangle(ResetButton.rect, widthCoefficient), Color.DarkKhaki);
				spriteBatch.Draw(StartTarget, ExtendRectangle(StartButton.rect, widthCoefficient), Color.DarkOrange);
			} else if(state == StartMenuState.ResetConfirmation) {
				spriteBatch.Draw(
				Art.StartMenuSetting,
				new Rectangle(
					(int)(Game1.ScreenSize.X / 2f - frontwidth / 2f), 0, (int)frontwidth, (int)Game1.ScreenSize.Y
				),
				new Color(52, 45, 45)
				);
				spriteBatch.DrawString(Art.UIFont, "Cancel", new Vector2(ResetButton.rect.Center.X, ResetButton.rect.Center.Y), Color.DarkKhaki, 0.0f, Art.UIFont.MeasureString("Cancel") / 2f, 1.5f, SpriteEffects.None, 0.0f);
				spriteBatch.DrawString(Art.UIFont, "DELETE ALL SAVEDATAs", new Vector2(StartButton.rect.Center.X, StartButton.rect.Center.Y), Color.Red, 0.0f, Art.UIFont.MeasureString("DELETE ALL SAVEDATAs") / 2f, 1.0f, SpriteEffects.None, 0.0f);
			} else if(state == StartMenuState.Default) {
				spriteBatch.Draw(Art.StartMenuFront,
				new Rectangle((int)(Game1.ScreenSize.X / 2f - frontwidth / 2f), 0, (int)frontwidth, (int)Game1.ScreenSize.Y),
				Color.White
				);
				// The prompt shows only when idle. Resetting alpha makes its fade restart after
				// each flip.
				if( timer == 0 ) {
					DrawFlickNavigator(spriteBatch);
				} else {
					alpha = 0;
					dAlpha = 4;
				}
			}
		}
		void DrawFlickNavigator(SpriteBatch spriteBatch) {
			// Alpha swings between 48 and 255 in steps of 4. All four channels are set equal,
			// which gives a white fade under SpriteBatch's default premultiplied-alpha blending.
			alpha += dAlpha;
			if( alpha > 255 ) {
				alpha = 255;
				dAlpha *= -1;
			} else if( alpha < 48 && dAlpha < 0 ) {
				alpha = 48;
				dAlpha *= -1;
			}
			var color = Color.White;
			color.A = (byte)alpha;
			color.B = (byte)alpha;
			color.G = (byte)alpha;
			color.R = (byte)alpha;
			string text = "<<< Slide and turn over >>>";
			spriteBatch.DrawString(Art.UIFont, text, new Vector2(Game1.ScreenSize.X / 2, Game1.ScreenSize.Y*9/10), color, 0.0f, Art.UIFont.MeasureString(text) / 2, 1.0f, SpriteEffects.None, 0.0f);
		}

		public void Reset_begin() {

		}

		public void Reset_onPress() {

		}

		/// <summary>
		/// Toggles between Reversed and ResetConfirmation. In Default, which the C key can reach,
		/// it only plays the sound.
		/// </summary>
		public void Reset_end() {
			Sound.UISE.Play();
			switch( state ) {
				case StartMenuState.Reversed:
					state = StartMenuState.ResetConfirmation;
					break;
				case StartMenuState.ResetConfirmation:
					state = StartMenuState.Reversed;
					break;
			}
		}

		public void Start_begin() {

		}

		public void Start_onPress() {

		}

		/// <summary>
		/// In Reversed it opens the game scene. In ResetConfirmation it confirms the wipe via
		/// GameData.Reset and returns to Reversed.
		/// </summary>
		public void Start_end() {
			Sound.UISE.Play();
			switch( state ) {
				case StartMenuState.Reversed:
					Game1.Instance.setScene(SceneFactory.SceneType.Game);
					Input.NextUI = Input.UIState.Game;
					break;
				case StartMenuState.ResetConfirmation:
					GameData.Instance.Reset();
					state = StartMenuState.Reversed;
					break;
			}
		}

		public void SoundRoom_begin() {

		}

		public void SoundRoom_onPress() {

		}

		public void SoundRoom_end() {
			Sound.UISE.Play();
			Game1.Instance.setScene(SceneFactory.SceneType.SoundRoom);
			Input.NextUI = Input.UIState.Game;
		}
		/// <summary>
		/// Maps the countdown to a width from 0 to 1 with a cubic ease-out. With TIMER_MAX 40: t=39
		/// gives 2*0.975-1=0.95 and about 1.0; t=21 gives 0.05 and 1-0.95³≈0.143; t=20 takes the
		/// else branch, (40-20)/40=0.5, giving 0; t=1 gives back about 1.0.
		/// </summary>
		float ease(float t) {
			if( t > TIMER_MAX / 2 ) {
				t /= TIMER_MAX;
			} else {
				t = TIMER_MAX - t;
				t /= TIMER_MAX;
			}
			t = 2 * t - 1;
			return 1 - (1 - t) * (1 - t) * (1 - t);
		}
		/// <summary>
		/// Draws a text balloon into an offscreen target sized to the balloon, then restores the
		/// render targets that were bound before. It reuses the game's shared SpriteBatch, so it
		/// must not run while that batch is between Begin and End.
		/// </summary>
		private RenderTarget2D CreateComposedImage(string str) {
			GraphicsDevice device = Game1.Instance.GraphicsDevice;

			MessageStringDrawer messageStringDrawer = new MessageStringDrawer(str, Art.UIFont, Color.White);
			Vector2 size = messageStringDrawer.BalloonSize;


			RenderTarget2D target = new RenderTarget2D(device, (int)size.X, (int)size.Y);
			RenderTargetBinding[] originalRenderTargets = device.GetRenderTargets();

			SpriteBatch spriteBatch = Game1.Instance.spriteBatch;

			device.SetRenderTarget(target);
			device.Clear(Color.Transparent);
			spriteBatch.Begin();
			messageStringDrawer.Draw(spriteBatch);
			spriteBatch.End();

			device.SetRenderTargets(originalRenderTargets);
			return target;
		}
		private Rectangle ExtendRectangle(Rectangle original, float coefficient) {
			// Keeps centre and height and scales width. For example, width 480 at 0.5 gives Left =
			// centre - 120 and width 240. Width / 2 is integer-divided before scaling.
			return new Rectangle((int)(original.Center.X - original.Width / 2 * coefficient), original.Top, (int)(original.Width * coefficient), original.Height);
		}
		public enum StartMenuState {
			Default,
			Reversed,
			ResetConfirmation
		};

	}
}
