/*
 * Grows a RectTransform's width from zero to the width it had at Awake, over Duration seconds,
 * each time the component is enabled. The height stays fixed.
 */
using UnityEngine;

namespace PelroNia.Rockcrash.Prototype
{
    public class MaskAnimator : MonoBehaviour
    {
        public float Duration = 10f;
        private RectTransform rect;
        private Vector2 initialSize;
        private float startTime;
        private bool animate = false;

        public void Awake()
        {
            rect = GetComponent<RectTransform>();
            initialSize = rect.sizeDelta;
        }

        public void OnEnable()
        {
            startTime = Time.time;
            rect.sizeDelta = new Vector2(0, initialSize.y);
            animate = true;
        }

        public void OnDisable()
        {
        }

        public void Update()
        {
            if (!animate)
                return;

            var time = Time.time - startTime;
            var alpha = time / Duration;
            var coeff = Mathf.Clamp(alpha, 0f, 1f);
            var width = initialSize.x * coeff;
            rect.sizeDelta = new Vector2(width, initialSize.y);

            // Stops after the first frame in which elapsed time reaches Duration, and the clamp
            // above has already set the full width by then. For example, with Duration 10 and 12 s
            // elapsed, alpha is 1.2 and the width is clamped to the full width.
            animate = alpha < 1f;
        }
    }
}
