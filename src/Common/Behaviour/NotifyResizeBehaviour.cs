/*
 * Re-raises Unity's RectTransform dimension-change message as a .NET OnResize event, so plain C#
 * code can react.
 */
namespace PelroNia.Common.Behaviour
{
    using System;
    using UnityEngine;

    public class NotifyResizeBehaviour
        : MonoBehaviour
    {
        public event EventHandler<EventArgs> OnResize;

        public void OnRectTransformDimensionsChange()
        {
            this.OnResize?.Invoke(this, EventArgs.Empty);
        }
    }
}
