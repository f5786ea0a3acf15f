/*
 * Runs child timeline elements one after another, driving each through its own Process so every
 * child starts on its first call.
 */
using System.Collections.Generic;

namespace PelroNia.Common.Timeline
{
    public class QueueTimelineElement : TimelineElement
    {
        private Queue<ITimelineElement> queue;
        private ITimelineElement current;

        public QueueTimelineElement(IEnumerable<ITimelineElement> elements)
        {
            queue = new Queue<ITimelineElement>(elements);
        }

        public override TimelineElementState Start()
        {
            // An empty queue finishes at start, so the whole element completes in one Process.
            if (queue.Count == 0)
            {
                return TimelineElementState.Finished;
            }

            current = queue.Dequeue();
            return TimelineElementState.Running;
        }

        public override TimelineElementState Update()
        {
            while (current != null)
            {
                current.Process();

                if (current.State == TimelineElementState.Running)
                {
                    break;
                }

                // A child that finishes is replaced at once and the next is processed in the same
                // call, so instant children such as actions chain within one frame.
                current = queue.Count > 0 ? queue.Dequeue() : null;
            }

            return this.current != null
                ? TimelineElementState.Running
                : TimelineElementState.Finished;
        }
    }
}
