/*
 * Builds a vertical bar of labelled buttons from a prefab and hangs it under a named scene object.
 * The bar prefab must hold a child named "Button" with a "Text" child. That child is a template:
 * it is cloned once per entry, the clones are stacked top-down with 5-unit gaps, the template is
 * destroyed, and the bar's height is set to fit the stack.
 */
using System;
using System.Collections.Generic;
using PelroNia.Common;
using UnityEngine.UI;
using UnityEngine;

namespace PelroNia.Chemystery.Editor
{
    public static class ButtonBar
    {
        public static GameObject Create(string parentName, string prefabName, IEnumerable<(string text, Action action)> buttonDetails)
        {
            var prefab = ResourceFactory.Load<GameObject>(prefabName);
            var buttonBar = UnityEngine.Object.Instantiate(prefab);
            var rectTransform = buttonBar.GetComponent<RectTransform>();
            var parent = GameObjectExtensions.Find(parentName);
            rectTransform.SetParent(parent.transform, false);

            var buttonPrefab = buttonBar.FindChild("Button");
            // y is the next top offset. For example, two 30-high buttons land at -5 and -40,
            // leaving y at 75 for the bar height.
            var y = 5f;
            foreach (var (text, action) in buttonDetails)
            {
                var button = UnityEngine.Object.Instantiate(buttonPrefab, buttonBar.transform, false);
                button.name = text + " Button";
                var control = button.FindChild("Text").GetComponent<Text>();
                control.text = text;
                button.GetComponent<Button>().onClick.AddListener(() => action());

                var buttonRect = button.GetComponent<RectTransform>();
                buttonRect.anchoredPosition = new Vector2(5f, -y);
                y += buttonRect.sizeDelta.y + 5f;
            }
            rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, y);

            UnityEngine.Object.Destroy(buttonPrefab);

            return buttonBar;
        }
    }
}
