/*
 * Segment that calls its predicate every Update and keeps playing while it returns true; the
 * predicate runs at least once.
 */
using System;

namespace PelroNia.Common.Sequencer
{
    public class WhileSegment : Segment
    {
        private readonly Func<bool> func;

        public WhileSegment(Func<bool> func)
        {
            this.func = func;
        }

        public override void Update(float elapsedTime)
        {
            var hasMoreToDo = this.func.Invoke();
            State = hasMoreToDo ? SegmentState.Playing : SegmentState.Finished;
        }
    }
}
