/*
 * Base timeline element whose Process moves it from Ready through Start into Running, then through
 * Update until it is Finished.
 */
namespace PelroNia.Common.Timeline
{
    public class TimelineElement : ITimelineElement
    {
        public TimelineElementState State { get; protected set; }

        public void Process()
        {
            if (this.State == TimelineElementState.Ready)
            {
                this.State = this.Start();
            }

            // This is not an else: when Start returns Running, Update runs in the same call, so
            // the base defaults finish in one Process.
            if (this.State == TimelineElementState.Running)
            {
                this.State = this.Update();
            }
        }

        public virtual TimelineElementState Start()
        {
            return TimelineElementState.Running;
        }

        public virtual TimelineElementState Update()
        {
            return TimelineElementState.Finished;
        }
    }
}
