/*
 * A single on-screen direction pad, created lazily, whose input component reports direction
 * changes that it raises again as OnDirectionChanged events. The setters for scale, transparency
 * and handedness store the value and apply it to the image at once.
 */
using System;
using PelroNia.Common;
using PelroNia.Common.Data.Grid;
using PelroNia.Common.UI;
using PelroNia.Rockcrash.Behaviour;
using UnityEngine;

namespace PelroNia.Rockcrash.Views.Gameplay
{
    public class DirectionPadControl : UnityImage
    {
        public event EventHandler<DirectionEventArgs> OnDirectionChanged;
        
        private float scaleFactor = 1f;
        private float transparency;
        private bool  leftHanded;

        public float ScaleFactor
        {
            get => scaleFactor;
            set => SetScaleFactor(value);
        }

        public float Transparency
        {
            get => transparency;
            set => SetTransparency(value);
        }

        public bool LeftHanded
        {
            get => leftHanded;
            set => SetLeftHanded(value);
        }
        
        public static DirectionPadControl Instance
        {
            get => lazyInstance.Value;
        }
        
        private DirectionPadControl(string controlPath)
            : base(controlPath)
        {
            DPadInput dpadInput = GameObject.GetOrAddComponent<DPadInput>();
            // The callback is assigned rather than added, so it replaces any handler already set
            // on the component.
            dpadInput.OnDirectionChanged = SetDirection;
        }

        private void SetDirection(Direction value)
        {
            OnDirectionChanged?.Invoke(this, new DirectionEventArgs(value));
        }

        private void SetScaleFactor(float value)
        {
            scaleFactor = value;
            Scale = new Vector3(scaleFactor, scaleFactor, 1f);
        }

        private void SetTransparency(float value)
        {
            transparency = value;
            float transparencyFactor = 1f - value;
            // Alpha is 0.8 × (1 − transparency) + 0.2, so transparency 0 gives 1.0, 0.5 gives 0.6
            // and 1 gives 0.2; values outside 0 to 1 are not clamped.
            float alpha = 0.8f * transparencyFactor + MinAlpha;
            Color = new Color(1f, 1f, 1f, alpha);
        }

        private void SetLeftHanded(bool value)
        {
            leftHanded = value;
            RectTransform rect = GameObject.GetComponent<RectTransform>();
            
            // Left-handed anchors the pad at the bottom-left corner and places it 160 units to the
            // right of it; otherwise it anchors at the bottom-right corner and sits 160 units to
            // the left. The y position is kept.
            Vector2 anchorMin = value ? new Vector2(0f, 0f) : new Vector2(1f, 0f);
            rect.anchorMin = anchorMin;
            rect.anchorMax = anchorMin;
            
            float offset = value ? 160f : -160f;
            Vector2 oldPosition = rect.anchoredPosition;
            Vector2 position    = new Vector2(offset, oldPosition.y);
            rect.anchoredPosition = position;
        }

        private const float MinAlpha = 0.2f;
        private const float MaxAlpha = 1f;
        
        /// <summary>
        /// The control is built on the first read of Instance, using Lazy's default thread-safe
        /// mode.
        /// </summary>
        private static Lazy<DirectionPadControl> lazyInstance = new Lazy<DirectionPadControl>(
            () => new DirectionPadControl("UI/Views/GameplayView/DPad")
        );
    }
}
