/*
 * Runs one frame of game logic in a fixed order. It rebuilds the debug text, polls input, updates
 * the scene, view and effects, advances steppers, counts the frame and finally updates sound.
 */
using SharedProject1.effect;
using SharedProject1.stage;
using SharedProject1.input;
using SharedProject1.sound;
using System;
using System.Collections.Generic;

namespace SharedProject1.core {
	class Updater : IUpdater {
		private readonly Game1 game1;
		private readonly List<Stepper> steps = new List<Stepper>();
		private readonly List<Stepper> nextSteps = new List<Stepper>();

		/// <summary>
		/// The caller's lists replace the empty initial ones, so the caller shares the stepper list
		/// this method rewrites each frame.
		/// </summary>
		public Updater(Game1 game1, List<Stepper> steps, List<Stepper> nextSteps) {
			this.game1 = game1;
			this.steps = steps;
			this.nextSteps = nextSteps;
		}

		public void Update() {
			Game1.DebugDisp.Clear();
			AddDebugMessage();
			Input.Update();
			game1.GameScene.Update();
			View.Update(game1.effect);
			EffectManager.Instance.Update();
			// A stepper returning false is kept for the next frame and one returning true is
			// dropped. Survivors are gathered in nextSteps because steps can't change while it is
			// being enumerated.
			foreach (Stepper step in steps) {
				if (!step.step()) {
					nextSteps.Add(step);
				}
			}
			// Swaps in the survivors and empties nextSteps, so it starts empty again next frame.
			steps.Clear();
			steps.AddRange(nextSteps);
			nextSteps.Clear();
			game1.CountFrame();
			Sound.Update();
		}

		private void AddDebugMessage() {
			Game1.DebugDisp.Add ("Update Time       : {0,5:0.00}[ms]",Game1.Instance.UpdatingTime);
			Game1.DebugDisp.Add ("Draw   Time       : {0,5:0.00}[ms]",Game1.Instance.DrawingTime);
			Game1.DebugDisp.Add ("Update Frame Rate : {0,5:00.0}[fps]",Game1.Instance.UpdatingFrameRate);
			Game1.DebugDisp.Add ("Draw   Frame Rate : {0,5:00.0}[fps]",Game1.Instance.DrawingFrameRate);
			Game1.DebugDisp.Add ("Current Memory    : {0,5:00.0}[Kbyte]", (Game1.Instance.currentMemorySize/1024).ToString());
		}
	}
}
