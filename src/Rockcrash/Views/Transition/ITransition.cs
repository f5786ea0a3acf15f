/*
 * A transition gives fade-out and fade-in, each as timeline elements built for the given duration.
 */
using PelroNia.Common.Timeline;
using System.Collections.Generic;

namespace PelroNia.Rockcrash.Views.Transition
{
    public interface ITransition
    {
        IEnumerable<ITimelineElement> FadeOut(float duration);
        IEnumerable<ITimelineElement> FadeIn(float duration);
    }
}
