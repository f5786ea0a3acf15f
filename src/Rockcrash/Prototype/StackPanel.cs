/*
 * Lays out a panel's child RectTransforms in a vertical column from the top-left, with Padding
 * between and around them, then sizes the panel to fit.
 */
using System.Linq;
using PelroNia.Common;
using PelroNia.Common.UI;
using PelroNia.Rockcrash.Data.Actors;
using UnityEngine;

namespace PelroNia.Rockcrash.Prototype
{
    public class StackPanel : UnityControl
    {
        const float Padding = 5;

        public StackPanel(string controlPath) : base(controlPath)
        {
        }

        public void Arrange()
        {
            var maxWidth = 0f;
            var bottom = Padding;

            var children = GameObject.GetChildren();
            foreach (var child in children)
            {
                if (child == null)
                    continue;

                var rt = child.GetComponent<RectTransform>();
                if (rt == null)
                    continue;

                PinToTopLeft(rt);

                rt.anchoredPosition = new Vector2(Padding, -bottom);
                // Each child's top sits at minus the running bottom. For example, heights 20 and
                // 30 put the tops at 5 and 30, give a final bottom of 65, and make the panel 65
                // tall.
                bottom += rt.rect.height + Padding;
                maxWidth = Mathf.Max(maxWidth, rt.rect.width);
            }

            AnchorSize = new Vector2(maxWidth + Padding * 2, bottom);
        }

        private void PinToTopLeft(RectTransform rt)
        {
            rt.anchorMin = new Vector2(0, 1);
            rt.anchorMax = new Vector2(0, 1);
            rt.pivot = new Vector2(0, 1);
        }
    }
}
