/*
 * Wraps a UI GameObject and its RectTransform, found by a scene path or given directly, and
 * exposes its name, visibility, layout, parenting, lifetime and draw order. Both constructors fill
 * GameObject and ControlPath: a given object gets its path from GetPath, and a path is resolved
 * through GameObjectExtensions.Find. Subclasses build child controls through GetControl.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace PelroNia.Common.UI
{
    public class UnityControl
    {
        private readonly RectTransform rectTransform;

        protected GameObject GameObject { get; }
        protected string ControlPath { get; }

        public string Name
        {
            get => GameObject.name;
            set => GameObject.name = value;
        }

        public bool Visible
        {
            get => GameObject.activeSelf;
            set => GameObject.SetActive(value);
        }

        public Vector2 Position
        {
            get
            {
                return rectTransform.anchoredPosition;
            }
            set
            {
                rectTransform.anchoredPosition = value;
            }
        }

        public Quaternion Rotation
        {
            get
            {
                return rectTransform.localRotation;
            }
            set
            {
                rectTransform.localRotation = value;
            }
        }

        /// <summary>
        /// sizeDelta is the size relative to the anchors, so with stretched anchors it can be zero
        /// or negative while RectSize gives the laid-out size.
        /// </summary>
        public Vector2 AnchorSize
        {
            get
            {
                return rectTransform.sizeDelta;
            }
            set
            {
                rectTransform.sizeDelta = value;
            }
        }

        /// <summary>
        /// The rect is the actual laid-out size; with anchors at a single point it equals
        /// AnchorSize.
        /// </summary>
        public Vector2 RectSize
        {
            get
            {
                return rectTransform.rect.size;
            }
        }

        public Vector3 Scale
        {
            get => rectTransform.localScale;
            set => rectTransform.localScale = value;
        }

        public UnityControl(string controlPath)
        {
            ControlPath = controlPath;
            GameObject = GameObjectExtensions.Find(controlPath);
            rectTransform = GameObject.GetComponent<RectTransform>();
        }

        public UnityControl(GameObject gameObject)
        {
            GameObject = gameObject;
            ControlPath = gameObject.GetPath();
            rectTransform = GameObject.GetComponent<RectTransform>();
        }

        public void SetParent(UnityControl control, bool keepWorldPosition = false)
        {
            rectTransform.SetParent(control.rectTransform, keepWorldPosition);
        }

        public void SetParent(GameObject gameObject, bool keepWorldPosition = false)
        {
            var parent = gameObject.GetComponent<RectTransform>();
            rectTransform.SetParent(parent, keepWorldPosition);
        }

        /// <summary>
        /// SetParent given only a transform keeps the world position, so the control stays where it
        /// is in world space.
        /// </summary>
        public void ClearParent()
        {
            rectTransform.SetParent(null);
        }

        public void Destroy()
        {
            Object.Destroy(GameObject);
        }

        /// <summary>
        /// Instantiate without a parent puts the copy at the scene root, outside any Canvas, so it
        /// needs SetParent before it is drawn as UI.
        /// </summary>
        public UnityControl Clone()
        {
            var newGameObject = Object.Instantiate(GameObject);
            return new UnityControl(newGameObject);
        }

        /// <summary>
        /// T needs a public constructor taking a single string path, as UnityButton, UnityImage and
        /// UnityDropDown have. The new control resolves its object again from that full path.
        /// </summary>
        protected T GetControl<T>(string subPath)
        {
            var go = GameObject.FindChild(subPath);
            var newPath = go.GetPath();

            return (T)Activator.CreateInstance(typeof(T), new object[] { newPath });
        }

        /// <summary>
        /// UI siblings draw in order, so the first sibling is drawn behind the others and the last
        /// in front.
        /// </summary>
        public void SendToBack()
        {
            GameObject.transform.SetAsFirstSibling();
        }

        public void BringToFront()
        {
            GameObject.transform.SetAsLastSibling();
        }
    }
}
