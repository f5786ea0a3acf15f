/*
 * Waits a fixed duration measured by Time.time: Start records the start and end times, and Update
 * keeps running until the end time.
 */
using UnityEngine;

namespace PelroNia.Common.Timeline
{
    public class OverTimelineElement : TimelineElement
    {
        public OverTimelineElement(float seconds)
        {
            Duration = seconds;
        }

        protected float Duration { get; }

        protected float StartTime { get; private set; }

        protected float EndTime { get; private set; }

        public override TimelineElementState Start()
        {
            StartTime = Time.time;
            EndTime = StartTime + Duration;
            return TimelineElementState.Running;
        }

        public override TimelineElementState Update()
        {
            // A start at 3.0 with 0.5 seconds finishes on the first Process at or after 3.5. Zero
            // seconds finishes in the same call as Start.
            return Time.time < EndTime ? TimelineElementState.Running : TimelineElementState.Finished;
        }
    }
}
