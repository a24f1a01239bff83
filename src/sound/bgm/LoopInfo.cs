/*
 * Time window that a RangeLoopBGMPlayer keeps playback inside. Contains defers to a
 * Range<TimeSpan> built from start and end.
 */
using System;
using System.Linq;
using SharedProject1.util;

namespace SharedProject1.sound.bgm
{
    class LoopInfo
    {
        public TimeSpan start { get; private set; }
        public TimeSpan end { get; private set; }
        private readonly Range<TimeSpan> range;

        public LoopInfo(TimeSpan start, TimeSpan end)
        {
            this.start = start;
            this.end = end;
            this.range = new Range<TimeSpan>(start, end);
            // The range is built before the check, but a start later than end still throws, so no
            // LoopInfo with reversed bounds is returned.
            if (start > end) throw new ArgumentException();
        }

        public bool Contains(TimeSpan time)
        {
            return range.Contains(time);
        }
    }
}
