/*
 * Plays child segments one after another from a queue copied at construction.
 */
using System.Collections.Generic;

namespace PelroNia.Common.Sequencer
{
    public class CompositeSegment : Segment
    {
        private Queue<ISegment> segmentQueue;

        public CompositeSegment(IEnumerable<ISegment> segments)
        {
            this.segmentQueue = new Queue<ISegment>(segments);
        }

        public override void Update(float elapsedTime)
        {
            while (this.segmentQueue.Count > 0)
            {
                var segment = this.segmentQueue.Peek();
                // A finished child is dequeued at once and the next one gets the same frame time,
                // so instant segments such as Do actions chain within one Update.
                segment.Update(elapsedTime);

                if (segment.State == SegmentState.Playing)
                {
                    break;
                }

                this.segmentQueue.Dequeue();
            }

            this.State = this.segmentQueue.Count > 0 ? SegmentState.Playing : SegmentState.Finished;
        }
    }
}
