/*
 * Timed element that passes the seconds since Start to a callback on each Update. The first value
 * is 0, because Process starts and updates the element in one call, and values are not clamped.
 */
using System;
using UnityEngine;

namespace PelroNia.Common.Timeline
{
    public class ElapsedTimelineElement : OverTimelineElement
    {
        private readonly Action<float> updateElapsed;

        public ElapsedTimelineElement(float seconds, Action<float> updateElapsed)
            : base(seconds)
        {
            this.updateElapsed = updateElapsed;
        }

        public override TimelineElementState Update()
        {
            var elapsed = Time.time - this.StartTime;
            updateElapsed?.Invoke(elapsed);
            return base.Update();
        }
    }
}
