/*
 * Keeps a UI RectTransform's anchors fitted to the screen's safe area. Start caches the
 * RectTransform and resizes once, and later layout changes resize it again. In the editor, Notched
 * mode replaces the real safe area with a rect inset by 5% on each side, so notch handling can be
 * previewed.
 */
using UnityEngine;

namespace PelroNia.Common.Behaviour
{
    public class ResizeToSafeArea : MonoBehaviour
    {
        public enum TestMode
        {
            None,
            Notched
        }

        private static readonly Rect NotchScaleFactor = new Rect(0.05f, 0.05f, 0.9f, 0.9f);

        public TestMode Mode;

        private RectTransform rectTransform;

        public void Start()
        {
            this.rectTransform = this.GetComponent<RectTransform>();
            this.Resize();
        }

        public void OnRectTransformDimensionsChange()
        {
            // Unity can send this message before Start has cached the RectTransform, so nothing
            // happens until then.
            if (this.rectTransform == null)
            {
                return;
            }

            this.Resize();
        }

        private void Resize()
        {
            var safeArea = this.GetSafeArea();

            var anchorMin = safeArea.position;
            var anchorMax = safeArea.position + safeArea.size;
            // Anchors are fractions of the screen: on a 1000x2000 screen the Notched rect
            // (50,100)-(950,1900) gives anchors (0.05,0.05)-(0.95,0.95).
            this.rectTransform.anchorMin = new Vector2(anchorMin.x / Screen.width, anchorMin.y / Screen.height);
            this.rectTransform.anchorMax = new Vector2(anchorMax.x / Screen.width, anchorMax.y / Screen.height);
        }

        private Rect GetSafeArea()
        {
            if (!Application.isEditor || this.Mode == TestMode.None)
            {
                return Screen.safeArea;
            }

            return new Rect(
                Screen.width * NotchScaleFactor.x,
                Screen.height * NotchScaleFactor.y,
                Screen.width * NotchScaleFactor.width,
                Screen.height * NotchScaleFactor.height);
        }
    }
}
