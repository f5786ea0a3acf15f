/*
 * Screen transition made of a 16 × 9 grid of squares that fade between transparent and black. Each
 * square starts at a random point, so the grid fills or clears unevenly. The base class builds the
 * squares once and drives every SquareController with a shared progress coefficient.
 */
using System.Collections.Generic;
using PelroNia.Common;
using PelroNia.Common.UI;
using PelroNia.Common.Util;
using UnityEngine;

namespace PelroNia.Rockcrash.Views.Transition
{
    public class SquareTransitionController : TransitionController<SquareTransitionController.SquareController>
    {
        public SquareTransitionController() : base("UI/Transitions/Squares")
        {
        }
        
        protected override IEnumerable<SquareController> CreateControllers()
        {
            var prototype = GameObject.FindChild("Square");
            // 16 × 9 squares spaced 60 units apart span 960 × 540.
            for (var x = 0; x < 16; ++x)
            {
                for (var y = 0; y < 9; ++y)
                {
                    var clone = Object.Instantiate(prototype);
                    var image = new UnityImage(clone);
                    image.SetParent(this, false);
                    image.Name = $"Square ({x},{y})";
                    // y is negated so rows go downward from the top-left.
                    image.Position = new Vector2(x * 60, -y * 60);
                    image.Color = Transparent;
                    yield return new SquareController(image);
                }
            }
           
            // Runs only after all 144 squares have been yielded, which happens because the base
            // class copies the sequence into a list.
            Object.Destroy(prototype);
        }
        
        protected override void InitialiseFadeIn(IEnumerable<SquareController> controllers)
        {
            // Fading in goes from black to transparent and uncovers the screen; fading out covers
            // it.
            Initialise(controllers, Color.black, Transparent);
        }
        
        protected override void InitialiseFadeOut(IEnumerable<SquareController> controllers)
        {
            Initialise(controllers, Transparent, Color.black);
        }

        private static readonly Color Transparent = new Color(0, 0, 0, 0);
        
        private void Initialise(IEnumerable<SquareController> controllers, Color startColor, Color endColor)
        {
            foreach (var controller in controllers)
            {
                // The start offset lies between 0 and 0.5 while every square ends at 1, so each
                // fade spans at least half the transition.
                var startCoeff = RNG.NextFloat(0f, 0.5f);
                controller.Fade(startCoeff, 1, startColor, endColor);   
            }
        }
        
        public class SquareController : ICoeffController
        {
            private readonly UnityImage image;
            private float startCoeff;
            private float endCoeff;
            private Color startColor;
            private Color endColor;
            
            public SquareController(UnityImage image)
            {
                this.image = image;
            }

            public void Fade(float startCoeff, float endCoeff, Color startColor, Color endColor)
            {
                this.startCoeff = startCoeff;
                this.endCoeff = endCoeff;
                this.startColor = startColor;
                this.endColor = endColor;
                image.Color = startColor;
            }
            public void Update(float coeff)
            {
                // Remaps overall progress to this square's window. For example, startCoeff 0.25
                // and coeff 0.625 give 0.375 / 0.75 = 0.5, halfway between the colours. Before its
                // start the square holds the start colour.
                var fadeCoeff = Mathf.Clamp((coeff - startCoeff) / (endCoeff - startCoeff), 0f, 1f);
                image.Color = ColorExtensions.Interpolate(startColor, endColor, fadeCoeff);
            }
        }
    }
}
