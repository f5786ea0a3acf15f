using System;
using UnityEngine;

namespace PelroNia.Common.Timeline
{
    /// <summary>
    /// Reports progress from 0 to 1 across the duration, measured with Time.time.
    /// </summary>
    public class CoeffTimelineElement : OverTimelineElement
    {
        private readonly Action<float> updateCoeff;

        public CoeffTimelineElement(float duration, Action<float> updateCoeff)
            : base(duration)
        {
            this.updateCoeff = updateCoeff;
        }

        public override TimelineElementState Update()
        {
            // Example: duration 2, 0.5 s after start gives 0.25; the clamp keeps late frames at 1.
            // A zero duration reports 1 at once rather than 0/0.
            var coeff = Duration > 0 ? Mathf.Clamp((Time.time - StartTime) / Duration, 0.0f, 1.0f) : 1.0f;
            updateCoeff?.Invoke(coeff);
            return base.Update();
        }
    }
}
