/*
 * Background music control: play, resume, restart from the beginning, stop and pause, plus a
 * per-frame Update.
 */
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework;

namespace SharedProject1.sound.bgm {
	interface IBGMPlayer {
		void Update ();

		void Play ();

		void Resume ();

		void PlayFromBegining ();

		void Stop ();

		void Pause ();
	}
}
