/*
 * Filters pointer and key input against the UI. Pointer button checks report false while the
 * pointer is over a UI element, and key checks report false while an active UI object is selected.
 * IsButtonHeldUI is the unfiltered variant. The pointer source is picked once in the static
 * constructor: a TouchInput where Input.touchSupported is true, and a MouseInput otherwise.
 */
using System.Collections.Generic;
using PelroNia.Common.Cleanup;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PelroNia.Chemystery.Test
{
    public static class SpecialInput
    {
        private static readonly IInput input;

        /// <summary>
        /// Reads pointer index 0, the position that all the filtered button checks test against the
        /// UI.
        /// </summary>
        public static Vector2 MousePosition => input.GetPosition(0);

        static SpecialInput()
        {
            if (Input.touchSupported)
            {
                input = new TouchInput();
            }
            else
            {
                input = new MouseInput();
            }
        }

        public static bool IsButtonHeld(int button)
        {
            if (IsOverUI(MousePosition)) return false;
            return input.IsHeld(button);
        }

        public static bool IsButtonDown(int button)
        {
            if (IsOverUI(MousePosition)) return false;
            return input.IsDown(button);
        }

        public static bool IsButtonHeldUI(int button)
        {
            return input.IsHeld(button);
        }

        public static bool IsButtonUp(int button)
        {
            if (IsOverUI(MousePosition)) return false;
            return input.IsUp(button);
        }

        public static bool IsKeyDown(KeyCode key)
        {
            if (IsUISelected()) return false;
            return Input.GetKeyDown(key);
        }

        public static bool IsKeyHeld(KeyCode key)
        {
            if (IsUISelected()) return false;
            return Input.GetKey(key);
        }

        /// <summary>
        /// Selection alone is not enough; an inactive selected object does not block keys.
        /// </summary>
        public static bool IsUISelected()
        {
            var selectedGameObject = EventSystem.current.currentSelectedGameObject;
            if (selectedGameObject == null) return false;
            return selectedGameObject.activeInHierarchy;
        }

        /// <summary>
        /// Raycasts through every raycaster of the current EventSystem and returns true on the
        /// first hit without IgnoreInput. No hits, or hits that all carry it, give false.
        /// </summary>
        public static bool IsOverUI(Vector2 position)
        {
            var pointer = new PointerEventData(EventSystem.current);
            pointer.position = position;

            var raycastResults = new List<RaycastResult>();
            EventSystem.current.RaycastAll(pointer, raycastResults);
            foreach (var raycastResult in raycastResults)
            {
                var gameObject = raycastResult.gameObject;
                var ignoreInput = gameObject.GetComponent<IgnoreInput>();
                if (ignoreInput == null)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
