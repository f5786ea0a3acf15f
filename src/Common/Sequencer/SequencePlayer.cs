/*
 * Runs segments in parallel, advancing each by the frame time until it finishes.
 */
using System.Collections.Generic;

namespace PelroNia.Common.Sequencer
{
    public class SequencePlayer
    {
        private List<ISegment> pendingSegments = new List<ISegment>();
        private List<ISegment> activeSegments = new List<ISegment>();

        public void Update(float elapsedTime)
        {
            // Play only touches the pending list, so segments added during a segment's Update
            // don't change the list being enumerated; they start on the next Update.
            this.activeSegments.AddRange(this.pendingSegments);
            this.pendingSegments.Clear();

            foreach (var segment in this.activeSegments)
            {
                segment.Update(elapsedTime);
            }

            this.activeSegments.RemoveAll(a => a.State == SegmentState.Finished);
        }

        public void Play(ISegment segment)
        {
            this.pendingSegments.Add(segment);
        }
    }
}
