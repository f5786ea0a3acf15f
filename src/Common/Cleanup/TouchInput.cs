/*
 * Adapts Unity's touch input to IInput, where the index selects a touch from the current frame's
 * list. An out-of-range index counts as no touch, so the position is zero and every query returns
 * false.
 */
namespace PelroNia.Common.Cleanup
{
    using UnityEngine;

    public class TouchInput
        : IInput
    {
        /// <inheritdoc/>
        public Vector2 GetPosition(int index)
        {
            if (!this.HasTouch(index))
            {
                return Vector2.zero;
            }

            return Input.GetTouch(index).position;
        }

        /// <inheritdoc/>
        public bool IsDown(int index)
        {
            if (!this.HasTouch(index))
            {
                return false;
            }

            return Input.GetTouch(index).phase == TouchPhase.Began;
        }

        /// <inheritdoc/>
        public bool IsUp(int index)
        {
            if (!this.HasTouch(index))
            {
                return false;
            }

            var phase = Input.GetTouch(index).phase;
            // Cancelled touches also count as released, so a touch the system interrupts still
            // ends the press.
            return phase == TouchPhase.Ended || phase == TouchPhase.Canceled;
        }

        /// <inheritdoc/>
        public bool IsHeld(int index)
        {
            if (!this.HasTouch(index))
            {
                return false;
            }

            var phase = Input.GetTouch(index).phase;
            // Began is excluded, so down, up and held never all hold for the same touch in one
            // frame.
            return phase == TouchPhase.Moved || phase == TouchPhase.Stationary;
        }

        private bool HasTouch(int index)
        {
            return Input.touchCount > index;
        }
    }
}
