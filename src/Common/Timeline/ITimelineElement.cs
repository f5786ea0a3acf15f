/*
 * Timeline elements processed without a time argument, each reporting Ready, Running or Finished.
 */
namespace PelroNia.Common.Timeline
{
    public interface ITimelineElement
    {
        TimelineElementState State { get; }

        void Process();
    }

    public enum TimelineElementState
    {
        Ready,
        Running,
        Finished
    }
}
