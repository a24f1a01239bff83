/*
 * Counts Update calls up to a fixed endFrame and reports when the count is reached. The counter
 * stops at endFrame rather than growing, and endFrame 0 reports ended at once. Negative values
 * throw.
 */
using System;
using System.Linq;

namespace SharedProject1.sound.bgm
{
    class FrameTimer
    {
        private int frame;
        private readonly int endFrame;

        public FrameTimer(int endFrame)
        {
            if(endFrame < 0) throw new ArgumentOutOfRangeException();
            this.endFrame = endFrame;
            this.frame = 0;
        }

        public void Update()
        {
            frame = Math.Min(frame + 1, endFrame);
        }

        public bool HasEnd()
        {
            return frame >= endFrame;
        }

        public void Reset()
        {
            this.frame = 0;
        }
    }
}
