/*
 * Timeline element that runs its action when started and finishes immediately, so Process never
 * calls Update on it.
 */
using System;

namespace PelroNia.Common.Timeline
{
    public class ActionTimelineElement : TimelineElement
    {
        private readonly Action action;

        public ActionTimelineElement(Action action)
        {
            this.action = action;
        }

        public override TimelineElementState Start()
        {
            action?.Invoke();
            return TimelineElementState.Finished;
        }
    }
}
