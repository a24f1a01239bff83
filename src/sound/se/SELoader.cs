/*
 * Loads SoundEffect assets and wraps each in an SEPlayer. Every player shares the same IVolume and
 * SEManager, so all effects follow one volume setting and go through one queue.
 */
using System;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace SharedProject1.sound.se
{
    class SELoader
    {
        private readonly ContentManager content;
        private readonly IVolume volumeData;
        private readonly SEManager seManager;

        public SELoader(ContentManager content, IVolume volumeData, SEManager seManager)
        {
            this.content = content;
            this.volumeData = volumeData;
            this.seManager = seManager;
        }

        public SEPlayer Load(String assetName)
        {
            return new SEPlayer(content.Load<SoundEffect>(assetName), volumeData, seManager);
        }

		/// <summary>
		/// A call with only a name binds to the one-argument overload above, because C# prefers a
		/// candidate that needs no default arguments. Both give volume 1, pitch 0 and pan 0.
		/// </summary>
		public SEPlayer Load(String assetName, float defaultVolume = 1.0f, float defaultPitch = 0, float defaultPan = 0)
		{
			return new SEPlayer(content.Load<SoundEffect>(assetName), volumeData, seManager, defaultVolume, defaultPitch, defaultPan);
		}

    }
}
