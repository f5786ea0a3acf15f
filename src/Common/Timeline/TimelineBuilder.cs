/*
 * Fluent builder for timeline sequences. Create starts an empty list and each step appends an
 * element. The list is then turned into a QueueTimelineElement, either returned by ToElement or
 * handed to GlobalTimeline by Play.
 */
namespace PelroNia.Common.Timeline
{
    using System;
    using System.Collections.Generic;

    public class TimelineBuilder
    {
        private List<ITimelineElement> elements = new List<ITimelineElement>();

        private TimelineBuilder()
        {
        }

        public static TimelineBuilder Create()
        {
            return new TimelineBuilder();
        }

        public TimelineBuilder Do(Action action)
        {
            this.elements.Add(new ActionTimelineElement(action));
            return this;
        }

        public TimelineBuilder WithDelegate(Func<TimelineElementState> onStart, Func<TimelineElementState> onUpdate)
        {
            this.elements.Add(new DelegateTimelineElement(onStart, onUpdate));
            return this;
        }

        public TimelineBuilder Wait(float seconds)
        {
            // A plain OverTimelineElement only waits and has no callback.
            this.elements.Add(new OverTimelineElement(seconds));
            return this;
        }

        public TimelineBuilder WithElapsedTime(float seconds, Action<float> updateElapsed)
        {
            this.elements.Add(new ElapsedTimelineElement(seconds, updateElapsed));
            return this;
        }

        public TimelineBuilder WithCoeff(float seconds, Action<float> coeff)
        {
            this.elements.Add(new CoeffTimelineElement(seconds, coeff));
            return this;
        }

        public TimelineBuilder Add(ITimelineElement element)
        {
            this.elements.Add(element);
            return this;
        }

        public TimelineBuilder Add(IEnumerable<ITimelineElement> addElements)
        {
            // Splices in another sequence's elements, for example from another builder's
            // GetElements, so they run inline rather than as one nested element.
            this.elements.AddRange(addElements);
            return this;
        }

        public IEnumerable<ITimelineElement> GetElements()
        {
            // Returns the builder's own list, not a copy, so later builder calls change what the
            // caller sees.
            return this.elements;
        }

        public ITimelineElement ToElement()
        {
            // The queue element copies the list at this moment. The element instances are shared
            // if ToElement or Play is called more than once.
            return new QueueTimelineElement(this.elements);
        }

        public ITimelineElement Play()
        {
            return GlobalTimeline.PlayAll(elements);
        }
    }
}
