/*
 * Plays one Song through the single static MediaPlayer. Here "playing" means this instance is
 * Sound.CurrentBGM, not that MediaPlayer reports a state. Starting stops whichever player is
 * current, registers this one through the callback, and sets IsRepeating from loops. Stop and
 * Pause halt MediaPlayer and register a fresh BGMNullPlayer. Pause keeps the position for Resume,
 * while Stop resets it to zero.
 */
using System;
using Microsoft.Xna.Framework.Media;
using Android.App;

namespace SharedProject1.sound.bgm
{
    class BGMPlayer : IBGMPlayer
    {
        private readonly Song song;
        private readonly Action<IBGMPlayer> changeCurrentBGM;
        private readonly bool loops;

        private TimeSpan pausePos;

        public BGMPlayer(Song song, Action<IBGMPlayer> changeCurrentBGM, bool loops = true)
        {
            this.song = song;
            this.changeCurrentBGM = changeCurrentBGM;
            this.loops = loops;
            this.pausePos = new TimeSpan(0);
        }

        private void SetUpBeforePlay()
        {
            // The old player must be stopped before this one registers. Its Stop acts only while
            // it is still CurrentBGM, so reversing the two steps would leave it running its own
            // stop logic never.
            Sound.CurrentBGM.Stop();
            changeCurrentBGM.Invoke(this);
            MediaPlayer.IsRepeating = loops;
        }

        private void SetUpAfterStop()
        {
            changeCurrentBGM.Invoke(new BGMNullPlayer());
        }

        private bool IsPlaying()
        {
            return Sound.CurrentBGM == this;
        }

        public void Update()
        {
        }

        public void Play()
        {
            if (!IsPlaying())
            {
                SetUpBeforePlay();
                MediaPlayer.Play(song);
            }
        }

        public void Resume()
        {
            // Starts at pausePos. That is zero after construction or Stop, so Resume then acts
            // like Play.
            if (!IsPlaying())
            {
                SetUpBeforePlay();
                MediaPlayer.Play(song, pausePos);
            }
        }

        /// <summary>
        /// Has no IsPlaying guard. When called on the current player, the first step stops this
        /// same player, clearing pausePos and briefly registering a null player, then re-registers
        /// it and restarts from zero.
        /// </summary>
        public void PlayFromBegining()
        {
            SetUpBeforePlay();
            MediaPlayer.Play(song);
        }

        public void Stop()
        {
            if (IsPlaying())
            {
                this.pausePos = TimeSpan.Zero;
                MediaPlayer.Stop();
                SetUpAfterStop();
            }
        }

        public void Pause()
        {
            if (IsPlaying())
            {
                // The position is read before MediaPlayer.Stop, so the value saved is where
                // playback actually was.
                this.pausePos = MediaPlayer.PlayPosition;
                MediaPlayer.Stop();
                SetUpAfterStop();
            }
        }
    }
}
