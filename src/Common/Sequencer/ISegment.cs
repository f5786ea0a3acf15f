/*
 * Sequence steps advanced by elapsed time, each reporting Ready, Playing or Finished.
 */
namespace PelroNia.Common.Sequencer
{
    public interface ISegment
    {
        SegmentState State { get; }

        void Update(float elapsedTime);
    }

    public enum SegmentState
    {
        Ready,
        Playing,
        Finished
    }
}
