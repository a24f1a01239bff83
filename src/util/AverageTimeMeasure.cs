/*
 * Stopwatch-based timer that averages the last num completed measurements, in milliseconds. Start
 * resets and starts, while Pause and Resume add up the pieces of one measurement. Stop records the
 * elapsed ticks in a queue, and a running sum drops the oldest entry once more than num are held.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace SharedProject1.util
{
    class AverageTimeMeasure
    {
        private readonly Queue<long> measuredTime;
        private readonly int num;
        private readonly Stopwatch sw;
        private long sum;

        public AverageTimeMeasure(int num)
        {
            this.num = num;
            this.measuredTime = new Queue<long>();
            this.sw = new Stopwatch();
            this.sum = 0;
        }

        public AverageTimeMeasure() : this(1) { }

        public void Start()
        {
            this.sw.Reset();
            this.sw.Start();
        }

        public void Resume()
        {
            this.sw.Start();
        }

        public void Pause()
        {
            this.sw.Stop();
        }

        public void Stop()
        {
            this.sw.Stop();

            var elapsedTicks = this.sw.ElapsedTicks;
            this.measuredTime.Enqueue(elapsedTicks);
            this.sum += elapsedTicks;

            if (this.measuredTime.Count > this.num)
            {
                long removedTicks = this.measuredTime.Dequeue();
                this.sum -= removedTicks;
            }
        }

        public bool IsRunning()
        {
            return this.sw.IsRunning;
        }

        /// <summary>
        /// Ticks become milliseconds through Stopwatch.Frequency, then are divided by the sample
        /// count; 50,000 ticks over 2 samples at 10,000,000 ticks per second give 2.5 ms. Before
        /// the first Stop the count is 0 and the result is NaN.
        /// </summary>
        public float Result
            => 1f * this.sum / Stopwatch.Frequency * 1000f / this.measuredTime.Count;
    }
}
