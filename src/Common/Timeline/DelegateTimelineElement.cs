/*
 * Timeline element whose Start and Update behaviour comes from supplied delegates, each returning
 * the element's next state.
 */
using System;

namespace PelroNia.Common.Timeline
{
    public class DelegateTimelineElement : TimelineElement
    {
        private readonly Func<TimelineElementState> onStart;
        private readonly Func<TimelineElementState> onUpdate;

        public DelegateTimelineElement(Func<TimelineElementState> onStart, Func<TimelineElementState> onUpdate)
        {
            // A null onStart starts at once, so onUpdate runs in the same Process call.
            this.onStart = onStart ?? (() => TimelineElementState.Running);
            // A null onUpdate finishes on its first Update. An onStart that returns Finished skips
            // onUpdate entirely.
            this.onUpdate = onUpdate ?? (() => TimelineElementState.Finished);
        }

        public override TimelineElementState Start()
        {
            return this.onStart();
        }

        public override TimelineElementState Update()
        {
            return this.onUpdate();
        }
    }
}
