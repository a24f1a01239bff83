/*
 * A sound effect that plays scaled by the given volume ratio.
 */
using Microsoft.Xna.Framework.Audio;

namespace SharedProject1.sound.se {
	interface ISEData {
		void Play (float volumeRatio);
	}
}
