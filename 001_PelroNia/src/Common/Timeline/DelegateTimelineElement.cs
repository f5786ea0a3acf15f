using System;

namespace PelroNia.Common.Timeline
{
    /// <summary>
    /// Timeline element driven by caller callbacks for start and update.
    /// </summary>
    public class DelegateTimelineElement : TimelineElement
    {
        private readonly Func<TimelineElementState> onStart;
        private readonly Func<TimelineElementState> onUpdate;

        public DelegateTimelineElement(Func<TimelineElementState> onStart, Func<TimelineElementState> onUpdate)
        {
            // A null onStart returns Ready, so Process skips Update that frame and calls onStart
            // again next frame.
            this.onStart = onStart ?? (() => TimelineElementState.Ready);
            // A null onUpdate finishes on the first update.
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
