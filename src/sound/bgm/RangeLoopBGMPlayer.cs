/*
 * Music player with an intro and a looped section. It plays the song from the top, and once the
 * play position has entered the loop window, any later position outside that window causes a seek
 * back to the window's start. Playback state is shared as in BGMPlayer through Sound.CurrentBGM
 * and the callback. The seek only happens in Update, so Sound.Update must run every frame for the
 * loop to hold.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Media;
using Android.App;

namespace SharedProject1.sound.bgm
{
    class RangeLoopBGMPlayer : IBGMPlayer
    {
        /// <summary>
        /// IsRepeating stays on, so if the song reaches its end before Update seeks, MediaPlayer
        /// keeps it playing rather than going silent.
        /// </summary>
        private static readonly bool Loops = true;
        private readonly Song song;
        private readonly Action<IBGMPlayer> changeCurrentBGM;
        private readonly LoopInfo loopInfo;

        private readonly FrameTimer noLoopTimer;

        private TimeSpan pausePos;
        /// <summary>
        /// True until the position first lands inside the window. While true, being outside the
        /// window means the intro is still playing, and no seek happens.
        /// </summary>
        private bool isIntro;

        public RangeLoopBGMPlayer(Song song, Action<IBGMPlayer> changeCurrentBGM, LoopInfo loopInfo)
        {
            this.song = song;
            this.loopInfo = loopInfo;
            this.changeCurrentBGM = changeCurrentBGM;
            // Requires 60 Update calls between seeks, so right after a jump no second jump fires
            // within that span even if PlayPosition still reads outside the window.
            this.noLoopTimer = new FrameTimer(60);
            pausePos = new TimeSpan(0);
            isIntro = true;
        }

        private void SetUpBeforePlay()
        {
            Sound.CurrentBGM.Stop();
            changeCurrentBGM.Invoke(this);
            MediaPlayer.IsRepeating = Loops;
        }

        /// <summary>
        /// Play and PlayFromBegining reset the intro flag, timer and pause position. Resume skips
        /// this, so a track paused inside its loop resumes with the intro already marked as done.
        /// </summary>
        private void SetUpBeforePlayFromBegining()
        {
            SetUpBeforePlay();
            noLoopTimer.Reset();
            pausePos = new TimeSpan(0);
            isIntro = true;
        }

        private void SetUpAfterStop()
        {
            changeCurrentBGM.Invoke(new BGMNullPlayer());
        }

        private bool IsPlaying()
        {
            return Sound.CurrentBGM == this;
        }

        /// <summary>
        /// Example with a window of 0:10 to 1:30: the intro runs until 0:10 clears isIntro; once
        /// the position passes 1:30 and the timer has ended, playback seeks to 0:10 and the timer
        /// restarts. The intro is never replayed.
        /// </summary>
        public void Update()
        {
            if (IsPlaying())
            {
                noLoopTimer.Update();
                if (loopInfo.Contains(MediaPlayer.PlayPosition))
                {
                    isIntro = false;
                }
                TimeSpan playPos = MediaPlayer.PlayPosition;
                if (!isIntro && !loopInfo.Contains(playPos) && noLoopTimer.HasEnd())
                {
                    MediaPlayer.Play(song, loopInfo.start);
                    noLoopTimer.Reset();
                }
            }
        }

        public void Play()
        {
            if (!IsPlaying())
            {
                SetUpBeforePlayFromBegining();
                MediaPlayer.Play(song);
            }
        }

        public void Resume()
        {
            if (!IsPlaying())
            {
                SetUpBeforePlay();
                MediaPlayer.Play(song, pausePos);
            }
        }

        public void PlayFromBegining()
        {
            SetUpBeforePlayFromBegining();
            MediaPlayer.Play(song);
        }

        public void Stop()
        {
            if (IsPlaying())
            {
                this.pausePos = TimeSpan.Zero;
                // Stop marks the intro as pending again, while Pause keeps the flag, so a later
                // Resume behaves differently after each one.
                isIntro = true;
                MediaPlayer.Stop();
                SetUpAfterStop();
            }
        }

        public void Pause()
        {
            if (IsPlaying())
            {
                this.pausePos = MediaPlayer.PlayPosition;
                MediaPlayer.Stop();
                SetUpAfterStop();
            }
        }
    }

}
