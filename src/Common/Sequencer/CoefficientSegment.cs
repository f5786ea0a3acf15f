/*
 * Sequencer segment that reports progress as a coefficient from 0 to 1, based on the elapsed time
 * it adds up from each Update.
 */
namespace PelroNia.Common.Sequencer
{
    using System;
    using UnityEngine;

    public class CoefficientSegment : Segment
    {
        private readonly Action<float> updateCoeff;

        public CoefficientSegment(float duration, Action<float> updateCoeff)
        {
            this.Duration = duration;
            this.updateCoeff = updateCoeff;
        }

        protected float Duration { get; }

        protected float ElapsedTime { get; private set; }

        public override void Update(float elapsedTime)
        {
            this.ElapsedTime += elapsedTime;

            // With duration 2 and steps of 0.5, the callback gets 0.25, 0.5, 0.75, then 1.0, and
            // the segment finishes. Steps that overshoot are clamped to 1.
            var coeff = Mathf.Clamp(this.ElapsedTime / this.Duration, 0.0f, 1.0f);
            this.updateCoeff.Invoke(coeff);

            this.State = this.ElapsedTime < this.Duration
                ? SegmentState.Playing
                : SegmentState.Finished;
        }
    }
}
