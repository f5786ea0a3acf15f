/*
 * Shakes a UI RectTransform by random offsets that shrink linearly to zero over the given
 * duration, then restores its rest position and disables itself.
 */
using UnityEngine;

namespace PelroNia.Rockcrash
{
    public class ViewShake : MonoBehaviour
    {
        private float amount;
        private Vector2 initialPosition;
        private RectTransform rectTransform;
        private float startTime;
        private float endTime;

        public void Start()
        {
            rectTransform = this.GetComponent<RectTransform>();
            // Starts disabled so Update does not run until Shake is called.
            enabled = false;
        }

        public void Shake(float amount, float duration)
        {
            // The rest position is captured only when idle, so a shake started mid-shake still
            // returns to the true rest spot.
            if (!enabled)
            {
                initialPosition = rectTransform.anchoredPosition;
            }

            this.amount = amount;
            startTime = Time.time;
            endTime = Time.time + duration;

            enabled = true;
        }
        
        public void Update()
        {
            // Fraction of the time left, e.g. duration 1 with 0.25 s elapsed gives 0.75; at zero
            // the shake ends.
            var coeff = Mathf.Max(0f, (endTime - Time.time) / (endTime - startTime));
            if (coeff <= 0f)
            {
                rectTransform.anchoredPosition = initialPosition;
                enabled = false;
                return;
            }
            
            var sphere = Random.insideUnitSphere * amount * coeff;
            
            rectTransform.anchoredPosition = initialPosition + new Vector2(sphere.x, sphere.y);
        }
    }
}
