/*
 * Fires OnFire once when the pointer is pressed, then again every RepeatInterval seconds while the
 * pointer stays down over the object. Releasing or leaving stops the repeats, and re-entering
 * while the primary button is held starts them again.
 */
using System;
using PelroNia.Chemystery.Test;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PelroNia.Common.Prototype
{
    public class ButtonRepeater : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public float RepeatInterval = 0.2f;
        public Action OnFire { get; set; }

        private bool fireOnRepeat;
        private float nextTime;

        public void OnPointerDown(PointerEventData eventData)
        {
            this.fireOnRepeat = true;
            this.Fire();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            this.fireOnRepeat = false;
        }

        public void Update()
        {
            // Fires at most once per frame: a press at t=1.0 with interval 0.2 fires then, and
            // again on the first frame after 1.2.
            if (this.fireOnRepeat && Time.time > this.nextTime)
            {
                this.Fire();
            }
        }

        public void Reset()
        {
            this.fireOnRepeat = false;
        }

        private void Fire()
        {
            this.nextTime = Time.time + this.RepeatInterval;
            this.OnFire?.Invoke();
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // Entering with the button already held acts as a fresh press and fires immediately.
            if (SpecialInput.IsButtonHeldUI(0))
            {
                this.OnPointerDown(eventData);
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            this.fireOnRepeat = false;
        }
    }
}
