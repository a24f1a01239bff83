/*
 * Debug wrapper around another updater that lets the keyboard slow, pause and single-step the
 * game. Each Update polls its own key state, advances the current state enumerator by one step,
 * then reads the speed keys. In the normal state the wrapped updater runs once every N calls, with
 * N taken from 1, 2, 5 or 10. M enters and leaves pause, and while paused each N press runs
 * exactly one frame.
 */
using System;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

namespace SharedProject1.core {
	class UpdaterForDebug : IUpdater {
		private readonly Input input = Input.Instance;
		private readonly IUpdater updater;
		private readonly CycleCursol cycleCursol = new CycleCursol();
		private System.Collections.IEnumerator state;

		public UpdaterForDebug (IUpdater updater)
		{
			this.updater = updater;
			this.state = StateNormal ();
		}

		public void Update() {
			input.Update ();
			state.MoveNext ();
			ChangeCycle ();
		}

		System.Collections.IEnumerator StateNormal ()
		{
			int counter = 0;
			while(true) {
				var cycle = cycleCursol.Value;
				// Example: with cycle 5 the counter goes 1, 2, 3, 4, 0, so the wrapped update runs
				// on every fifth call; with 1 it runs on every call.
				counter = (counter + 1)%cycle;
				if (counter == 0) {
					updater.Update ();
				}

				if (input.IsPause ()) {
					// Replacing state and ending this enumerator hands control over; the new state
					// first runs on the next Update. Since that is a later key poll, the same M
					// press can't also end the pause.
					state = StatePause();
					yield break;
				}

				yield return null;
			}
		}

		System.Collections.IEnumerator StatePause ()
		{
			while(true) {
				// Frame advance is checked first, so an N press in the same frame as M steps once
				// and the pause stays on.
				if (input.IsFrameAdvance ()) {
					updater.Update ();
				} else if (input.IsStopPause ()) {
					state = StateNormal ();
					yield break;
				}
				yield return null;
			}
		}

		void ChangeCycle ()
		{
			if (input.IsFast ()) {
				cycleCursol.Fast ();
			}
			if (input.IsSlow ()) {
				cycleCursol.Slow ();
			}
		}

		/// <summary>
		/// Index 0 is cycle 1, full speed; Fast moves toward it and Slow toward 10, and the cursor
		/// stops at either end.
		/// </summary>
		class CycleCursol {
			static readonly List<int> cycleList;

			public void Fast() {
				cursol.Prev();
			}
			public void Slow() {
				cursol.Next();
			}
			public int Value { 
				get { return cycleList [cursol.Value];}
			}
			readonly Cursol cursol = new Cursol(cycleList.Count);
			static CycleCursol ()
			{
				var list = new List<int>();
				list.Add(1);
				list.Add(2);
				list.Add(5);
				list.Add(10);
				cycleList = list;
			}
		}

		class Input {
			public static Input Instance { get; } = new Input();

			KeyboardState keyboardState;
			KeyboardState lastKeyboardState;

			private Input() {
				this.keyboardState = Keyboard.GetState ();
				this.lastKeyboardState = keyboardState;
			}

			public void Update() {
				lastKeyboardState = keyboardState;
				keyboardState = Keyboard.GetState ();
			}

			private bool WasKeyPressed(Keys key) {
				// True only on the call where the key goes from up to down, so holding a key acts
				// once.
				return lastKeyboardState.IsKeyUp (key) && keyboardState.IsKeyDown (key);
			}

			public bool IsPause() {
				return WasKeyPressed (Keys.M);
			}

			public bool IsStopPause() {
				return IsPause ();
			}

			public bool IsFrameAdvance() {
				return WasKeyPressed (Keys.N);
			}

			public bool IsFast() {
				return WasKeyPressed (Keys.OemPeriod);
			}

			public bool IsSlow() {
				return WasKeyPressed (Keys.OemComma);
			}
		}
	}
}
