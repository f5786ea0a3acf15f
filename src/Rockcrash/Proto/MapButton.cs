/*
 * A button wrapper that also exposes its child image at path "Image", found the same way whether
 * it is built from a template GameObject or from a control path.
 */
using PelroNia.Common.UI;
using UnityEngine;

namespace PelroNia.Rockcrash.Proto
{
    public class MapButton : UnityButton
    {
        public UnityImage Image { get; }

        public MapButton(GameObject template) : base(template)
        {
            Image = GetControl<UnityImage>("Image");
        }

        public MapButton(string controlPath) : base(controlPath)
        {
            Image = GetControl<UnityImage>("Image");
        }

    }
}
