// Stand-in for the Unity engine's scene and prefab loading: builds UI objects from the plain text
// layout form, one object a line:
//   path [-] [Component,Component] [key=value ...] ["text"]
// "-" starts the object inactive. Keys: pos=x,y (anchoredPosition), size=w,h (sizeDelta),
// anchor=x,y or x0,y0,x1,y1, pivot=x,y, value=v (slider, toggle, drop-down), options=a|b (drop-down),
// color=r,g,b,a, sprite=resource. The quoted text goes to the Text or InputField. Every object
// gets a RectTransform. A line starting with # is a comment.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Layout
    {
        private static readonly Regex Token = new Regex("\"(?:[^\"\\\\]|\\\\.)*\"|\\S+");

        /// <summary>Builds the objects and returns the roots, in order.</summary>
        public static List<GameObject> Build(string text, bool inScene)
        {
            var byPath = new Dictionary<string, GameObject>();
            var roots = new List<GameObject>();
            foreach (var line in text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")))
            {
                var tokens = Token.Matches(line).Cast<Match>().Select(m => m.Value).ToList();
                var path = tokens[0];
                var cut = path.LastIndexOf('/');
                var gameObject = new GameObject(path.Substring(cut + 1), inScene);
                var rect = gameObject.AddComponent<RectTransform>();
                if (cut < 0) roots.Add(gameObject);
                else gameObject.transform.SetParent(byPath[path.Substring(0, cut)].transform, false);
                byPath[path] = gameObject;

                var settings = new Dictionary<string, string>();
                string content = null;
                foreach (var token in tokens.Skip(1))
                {
                    if (token == "-") gameObject.activeSelf_ = false;
                    else if (token.StartsWith("\"")) content = Regex.Unescape(token.Substring(1, token.Length - 2));
                    else if (token.Contains("=")) settings[token.Split('=')[0]] = token.Substring(token.IndexOf('=') + 1);
                    else foreach (var name in token.Split(',')) gameObject.AddComponent(FindType(name));
                }
                Apply(gameObject, rect, settings, content);
            }
            return roots;
        }

        private static void Apply(GameObject g, RectTransform rect, Dictionary<string, string> settings, string content)
        {
            foreach (var kv in settings)
            {
                var n = kv.Value.Split(',').Select(v => float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : 0f).ToArray();
                switch (kv.Key)
                {
                    case "pos": rect.anchoredPosition = new Vector2(n[0], n[1]); break;
                    case "size": rect.sizeDelta = new Vector2(n[0], n[1]); break;
                    case "pivot": rect.pivot = new Vector2(n[0], n[1]); break;
                    case "anchor":
                        rect.anchorMin = new Vector2(n[0], n[1]);
                        rect.anchorMax = n.Length == 4 ? new Vector2(n[2], n[3]) : rect.anchorMin;
                        break;
                    case "color": g.GetComponent<Graphic>().color = new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f); break;
                    case "sprite": g.GetComponent<Image>().sprite = Resources.Load<Sprite>(kv.Value); break;
                    case "options": g.GetComponent<Dropdown>().options = kv.Value.Split('|').Select(o => new Dropdown.OptionData(o)).ToList(); break;
                    case "value":
                        if (g.GetComponent<Slider>() is Slider slider) slider.value = n[0];
                        if (g.GetComponent<Toggle>() is Toggle toggle) toggle.isOn = kv.Value == "on";
                        if (g.GetComponent<Dropdown>() is Dropdown dropdown) dropdown.value = (int)n[0];
                        break;
                }
            }
            if (content == null) return;
            if (g.GetComponent<Text>() is Text label) label.text = content;
            if (g.GetComponent<InputField>() is InputField field) field.text = content;
        }

        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        /// <summary>A component type by its short name: the engine's own first, then the game's.</summary>
        private static Type FindType(string name)
        {
            if (types.TryGetValue(name, out var type)) return type;
            type = AppDomain.CurrentDomain.GetAssemblies()
                .OrderBy(a => a == typeof(Layout).Assembly ? 0 : 1)
                .SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t))
                ?? throw new ArgumentException("Unknown component in layout: " + name);
            return types[name] = type;
        }
    }
}
