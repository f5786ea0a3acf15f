/*
 * Base class for screen transitions. Subclasses supply the per-piece controllers. FadeIn and
 * FadeOut return timeline elements that set up the pieces, show the control and pass
 * UpdateControllers to WithCoeff for the duration, so every controller gets the same progress
 * coefficient.
 */
using System.Collections.Generic;
using PelroNia.Common.Timeline;
using PelroNia.Common.UI;
using PelroNia.Common.Util;
using UnityEngine;

namespace PelroNia.Rockcrash.Views.Transition
{
    public abstract class TransitionController<T> : UnityControl, ITransition
        where T : TransitionController<T>.ICoeffController
    {
        private readonly List<T> controllers;

        public TransitionController(string controlName) : base(controlName)
        {
            // Calls the abstract CreateControllers from the base constructor, before any subclass
            // constructor body runs, and copies the result into a list so the iterator runs to
            // completion exactly once.
            controllers = new List<T>(CreateControllers());
        }

        protected abstract IEnumerable<T> CreateControllers();
        
        protected abstract void InitialiseFadeIn(IEnumerable<T> controllers);

        protected abstract void InitialiseFadeOut(IEnumerable<T> controllers);

        /// <summary>
        /// Leaves the control visible at the end so the final cover stays shown; FadeIn hides it
        /// afterwards.
        /// </summary>
        public IEnumerable<ITimelineElement> FadeOut(float duration = 0.5f)
        {
            return TimelineBuilder.Create()
                .Do(() => InitialiseFadeOut(controllers))
                .Do(() => { Visible = true; })
                .WithCoeff(duration, UpdateControllers)
                .GetElements();
        }
        
        public IEnumerable<ITimelineElement> FadeIn(float duration = 0.5f)
        {
            return TimelineBuilder.Create()
                .Do(() => InitialiseFadeIn(controllers))
                .Do(() => { Visible = true; })
                .WithCoeff(duration, UpdateControllers)
                .Do(() => { Visible = false; })
                .GetElements();
        }

        private void UpdateControllers(float coeff)
        {
            foreach (var controller in controllers)
            {
                controller.Update(coeff);
            }
        }

        public interface ICoeffController
        {
            void Update(float coeff);
        }
    }
}
