/*
 * Adapts Unity's legacy mouse input to IInput. The index selects the mouse button for the down, up
 * and held queries, and GetPosition ignores it because there is only one pointer.
 */
using UnityEngine;

namespace PelroNia.Common.Cleanup
{
    public class MouseInput : IInput
    {
        /// <inheritdoc/>
        public Vector2 GetPosition(int index)
        {
            return Input.mousePosition;
        }

        /// <inheritdoc/>
        public bool IsDown(int index)
        {
            return Input.GetMouseButtonDown(index);
        }

        /// <inheritdoc/>
        public bool IsUp(int index)
        {
            return Input.GetMouseButtonUp(index);
        }

        /// <inheritdoc/>
        public bool IsHeld(int index)
        {
            return Input.GetMouseButton(index);
        }
    }
}
