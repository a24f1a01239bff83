/*
 * Do-nothing player held as CurrentBGM when no music is active, so Sound and the players can call
 * Stop and Update on it without null checks.
 */
using Microsoft.Xna.Framework.Media;

namespace SharedProject1.sound.bgm
{
    class BGMNullPlayer : IBGMPlayer
    {
		public void Update() { }

        public void Play() { }

        public void Resume() { }

        public void PlayFromBegining() { }

        public void Stop() { }

        public void Pause() { }
    }
}
