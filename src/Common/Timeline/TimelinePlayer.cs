using System.Collections.Generic;

namespace PelroNia.Common.Timeline
{
    /// <summary>
    /// Runs timeline elements in parallel, processing each once per Update and dropping those that
    /// finish.
    /// </summary>
    public class TimelinePlayer
    {
        private readonly List<ITimelineElement> addedElements = new List<ITimelineElement>();
        private readonly List<ITimelineElement> activeElements = new List<ITimelineElement>();

        public void Play(ITimelineElement element)
        {
            addedElements.Add(element);
        }

        public void Stop()
        {
            // Drops pending and active elements without notifying them.
            this.addedElements.Clear();
            this.activeElements.Clear();
        }

        public ITimelineElement PlayAll(IEnumerable<ITimelineElement> elements)
        {
            var queueElement = new QueueTimelineElement(elements);
            this.addedElements.Add(queueElement);
            return queueElement;
        }

        public void Update()
        {
            // Play and PlayAll only touch addedElements, so elements added while others are
            // processed don't change the list being enumerated; they start on the next Update.
            this.activeElements.AddRange(this.addedElements);
            this.addedElements.Clear();

            foreach (var element in this.activeElements)
            {
                element.Process();
            }

            this.activeElements.RemoveAll(e => e.State == TimelineElementState.Finished);
        }
    }
}
