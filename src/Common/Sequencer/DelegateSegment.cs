/*
 * Segment that runs its action once on the first Update and then finishes; a null action just
 * finishes.
 */
using System;

namespace PelroNia.Common.Sequencer
{
    public class DelegateSegment : Segment
    {
        private readonly Action action;

        public DelegateSegment(Action action)
        {
            this.action = action;
        }

        public override void Update(float elapsedTime)
        {
            this.action?.Invoke();
            this.State = SegmentState.Finished;
        }
    }
}
