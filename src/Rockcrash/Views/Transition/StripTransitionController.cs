/*
 * Screen transition made of 15 vertical strips that slide between y 1080 and 0, each starting at a
 * random moment. Fading out drops them to 0, and fading in lifts them back to 1080. The base class
 * creates the strips once, and they move only on y.
 */
using System.Collections.Generic;
using PelroNia.Common;
using PelroNia.Common.UI;
using PelroNia.Common.Util;
using UnityEngine;

namespace PelroNia.Rockcrash.Views.Transition
{
    public class StripTransitionController : TransitionController<StripTransitionController.StripController>
    {
        /// <summary>
        /// y of a raised strip; 0 is its lowered position.
        /// </summary>
        private const float UpY = 1080;

        public StripTransitionController() : base("UI/Transitions/Strips")
        {
        }

        protected override IEnumerable<StripController> CreateControllers()
        {
            var prototype = GameObject.FindChild("Strip");
            // 15 strips placed 64 units apart cover x from 0 to 960.
            for (var i = 0; i < 15; ++i)
            {
                var stripGameObject = Object.Instantiate(prototype);
                var stripImage = new UnityImage(stripGameObject);
                stripImage.SetParent(this, false);
                stripImage.Name = $"Strip{i}";
                stripImage.Position = new Vector2(i * 64, UpY);

                yield return new StripController(stripImage);
            }

            // Reached only once the base class has consumed all 15 strips.
            Object.Destroy(prototype);
        }
        
        protected override void InitialiseFadeOut(IEnumerable<StripController> controllers)
        {
            InitialiseTransition(controllers, UpY, 0);
        }

        protected override void InitialiseFadeIn(IEnumerable<StripController> controllers)
        {
            InitialiseTransition(controllers, 0, UpY);
        }

        private void InitialiseTransition(IEnumerable<StripController> controllers, float startY, float endY)
        {
            foreach (var controller in controllers)
            {
                // The start offset lies between 0 and 0.7 with an end of 1, so each strip moves
                // during at least the last 0.3 of the transition.
                var startCoeff = RNG.NextFloat(0f, 0.7f);
                controller.Fall(startCoeff, 1, startY, endY);   
            }
        }

        public class StripController : ICoeffController
        {
            private readonly UnityImage unityImage;
            private float startCoeff;
            private float endCoeff;
            private float startY;
            private float endY;

            public StripController(UnityImage unityImage)
            {
                this.unityImage = unityImage;
            }

            public void Fall(float startCoeff, float endCoeff, float startY, float endY)
            {
                this.startCoeff = startCoeff;
                this.endCoeff = endCoeff;
                this.startY = startY;
                this.endY = endY;
                // Snaps to startY at once, so strips still waiting for their window sit at the
                // start position.
                this.unityImage.Position = new Vector2(unityImage.Position.x, startY);
            }

            public void Update(float coeff)
            {
                // Example: startCoeff 0.5 and coeff 0.75 give 0.5, so a strip falling from 1080 to
                // 0 sits at 540.
                var fallCoeff = Mathf.Clamp((coeff - startCoeff) / (endCoeff - startCoeff), 0f, 1f);
                var deltaY = (endY - startY) * fallCoeff;
                var newY = startY + deltaY;
                unityImage.Position = new Vector2(unityImage.Position.x, newY);
            }
        }
    }
}
