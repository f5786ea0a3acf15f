/*
 * Segment that passes the running total of elapsed time to a callback and finishes once the total
 * reaches the duration.
 */
using System;

namespace PelroNia.Common.Sequencer
{
    public class ElapsedTimeSegment : Segment
    {
        private readonly Action<float> updateElapsedTime;

        public ElapsedTimeSegment(float duration, Action<float> updateElapsedTime)
        {
            this.Duration = duration;
            this.updateElapsedTime = updateElapsedTime;
        }

        public float Duration { get; }

        public float ElapsedTime { get; private set; }

        public override void Update(float elapsedTime)
        {
            this.ElapsedTime += elapsedTime;
            // The total is not clamped: with duration 1 and steps of 0.4, the callback gets 0.4,
            // 0.8, then 1.2, and the segment finishes.
            this.updateElapsedTime.Invoke(ElapsedTime);

            this.State = this.ElapsedTime < this.Duration
                ? SegmentState.Playing
                : SegmentState.Finished;
        }
    }
}
