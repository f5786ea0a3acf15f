/*
 * Base for sequencer segments: subclasses advance in Update and set State.
 */
namespace PelroNia.Common.Sequencer
{
    public abstract class Segment : ISegment
    {
        public abstract void Update(float elapsedTime);

        public SegmentState State { get; protected set; }
    }
}
