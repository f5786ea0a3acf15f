/*
 * Fluent builder for sequences. Begin starts an empty list and each step appends a segment.
 * ToSegment wraps the list in a CompositeSegment that plays the steps in order.
 */
using System;
using System.Collections.Generic;

namespace PelroNia.Common.Sequencer
{
    public class SegmentBuilder
    {
        private List<ISegment> segments = new List<ISegment>();

        private SegmentBuilder()
        {
        }

        public static SegmentBuilder Begin()
        {
            return new SegmentBuilder();
        }

        public SegmentBuilder Do(Action action)
        {
            this.segments.Add(new DelegateSegment(action));
            return this;
        }

        public SegmentBuilder Wait(float duration)
        {
            // A no-op callback turns the elapsed-time segment into a plain delay.
            this.segments.Add(new ElapsedTimeSegment(duration, et => { }));
            return this;
        }

        public SegmentBuilder WithElapsedTime(float duration, Action<float> updateElapsedTime)
        {
            this.segments.Add(new ElapsedTimeSegment(duration, updateElapsedTime));
            return this;
        }

        public SegmentBuilder WithCoeff(float duration, Action<float> updateCoeff)
        {
            this.segments.Add(new CoefficientSegment(duration, updateCoeff));
            return this;
        }

        public SegmentBuilder While(Func<bool> func)
        {
            this.segments.Add(new WhileSegment(func));
            return this;
        }

        public SegmentBuilder Add(ISegment segment)
        {
            this.segments.Add(segment);
            return this;
        }

        public ISegment ToSegment()
        {
            // The composite copies the list into its queue, so later builder calls don't change
            // it. The segment instances are shared, though, so a second composite built here would
            // see their already-advanced state.
            return new CompositeSegment(this.segments);
        }
    }
}
