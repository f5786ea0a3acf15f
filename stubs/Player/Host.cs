// The host: does what the engine's player does. It hands UnityInterop the platform stand-ins, builds
// the UI layout, creates the main camera and the event system as a new Unity scene holds them, puts
// StartUp on an object and runs frames at 60 a second. Input, pointer events and the printout of
// the active UI and the world are done here for the typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using PelroNia.Common;
using PelroNia.Common.Integration;
using PelroNia.Rockcrash;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public class Host
    {
        public BridgeStandIn Bridge { get; } = new BridgeStandIn();
        public StoreStandIn Store { get; } = new StoreStandIn();
        public ShareStandIn Share { get; } = new ShareStandIn();
        public SocialStandIn Social { get; } = new SocialStandIn();
        public NotificationsStandIn Notifications { get; } = new NotificationsStandIn();

        private GameObject hovered;
        private Component pressed;
        private Component clicked;
        private Component dragged;

        /// <summary>Starts the game and runs its first frame.</summary>
        public static Host Boot()
        {
            var host = new Host();
            Directory.CreateDirectory(Application.persistentDataPath);
            UnityInterop.RegisterUnityBridge(host.Bridge);
            UnityInterop.RegisterStore(host.Store);
            UnityInterop.RegisterShare(host.Share);
            UnityInterop.RegisterSocial(host.Social);
            UnityInterop.RegisterNotifications(host.Notifications);

            Layout.Build(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "UI.layout")), inScene: true);
            var camera = new GameObject("Main Camera").AddComponent<Camera>();
            camera.orthographicSize = 6f;
            camera.transform.position = new Vector3(0, 0, -10);
            new GameObject("EventSystem").AddComponent<EventSystem>();
            new GameObject("Game").AddComponent<StartUp>();
            host.Frame();
            return host;
        }

        public void Frame(Action uiEvents = null)
        {
            Engine.Frame(uiEvents);
            Bridge.Tick();
        }

        public void Run(float seconds)
        {
            for (var i = 0; i < Math.Round(seconds / Engine.FrameTime); i++) Frame();
        }

        /// <summary>A path from the scene root, or one below UI/Views.</summary>
        public GameObject Find(string path)
        {
            var found = Walk(path) ?? Walk("UI/Views/" + path);
            return found ?? throw new ArgumentException("no object at " + path);
        }

        /// <summary>Names as in the scene (a name may hold "/"); NAME#N is the Nth of several siblings of that name.</summary>
        private static GameObject Walk(string path)
        {
            IEnumerable<GameObject> level = Scene.RootObjects;
            while (true)
            {
                var m = Regex.Match(path, @"^([^/]*)#(\d+)(/|$)");
                var found = m.Success
                    ? level.Where(g => g.name == m.Groups[1].Value).Skip(int.Parse(m.Groups[2].Value) - 1).FirstOrDefault()
                    : level.Where(g => path == g.name || path.StartsWith(g.name + "/")).OrderByDescending(g => g.name.Length).FirstOrDefault();
                if (found == null) return null;
                var rest = path.Substring(m.Success ? m.Groups[1].Length + m.Groups[2].Length + 1 : found.name.Length);
                if (rest.Length == 0) return found;
                path = rest.Substring(1);
                level = found.transform.Cast<Transform>().Select(t => t.gameObject);
            }
        }

        /// <summary>Holds the key for two frames, then lets the rest of the time run.</summary>
        public void Press(KeyCode key, float seconds = 0.25f)
        {
            Input.SetKey(key, true);
            Frame();
            Frame();
            Input.SetKey(key, false);
            Run(seconds - 2 * Engine.FrameTime);
        }

        /// <summary>Clicks at the centre of a button or toggle on screen, through the event system as a
        /// player's click does; null when clicked, else why not ("is not shown", "is covered").</summary>
        public string Click(string path)
        {
            var target = Find(path);
            if (!target.activeInHierarchy) return "is not shown";
            var centre = ((RectTransform)target.transform).ScreenRect.center;
            if (Handler<IPointerClickHandler>(UIHit(centre)) != (Component)target.GetComponent<IPointerClickHandler>()) return "is covered";
            MouseDown(0, centre.x, centre.y);
            MouseUp(0);
            return null;
        }

        /// <summary>Sets a slider, toggle (on/off), text field or drop-down (option text) as a player does.</summary>
        public bool Set(string path, string value)
        {
            var target = Find(path);
            if (!target.activeInHierarchy) return false;
            Frame(() =>
            {
                EventSystem.current.SetSelectedGameObject(target);
                if (target.GetComponent<Slider>() is Slider slider) slider.value = float.Parse(value, CultureInfo.InvariantCulture);
                else if (target.GetComponent<Toggle>() is Toggle toggle) toggle.isOn = value == "on";
                else if (target.GetComponent<InputField>() is InputField field) field.text = value;
                else if (target.GetComponent<Dropdown>() is Dropdown dropdown) dropdown.value = dropdown.options.FindIndex(o => o.text == value);
                else throw new ArgumentException(path + " is no slider, toggle, text field or drop-down");
            });
            return true;
        }

        public void MouseDown(int button, float x, float y)
        {
            Frame(() =>
            {
                MoveTo(x, y);
                Input.SetMouseButton(button, true);
                if (button != 0) return;
                var hit = UIHit();
                EventSystem.current.SetSelectedGameObject(Handler<Selectable>(hit)?.gameObject);
                // Only the left button reaches the UI handlers here, while Unity's input module
                // also sends pointer down, up and click events for the right and middle buttons.
                pressed = Handler<IPointerDownHandler>(hit);
                clicked = Handler<IPointerClickHandler>(hit);
                dragged = Handler<IDragHandler>(hit);
                (pressed as IPointerDownHandler)?.OnPointerDown(Pointer());
            });
        }

        public void MouseMove(float x, float y)
        {
            Frame(() =>
            {
                MoveTo(x, y);
                if (Input.GetMouseButton(0)) (dragged as IDragHandler)?.OnDrag(Pointer());
            });
        }

        public void MouseUp(int button)
        {
            Frame(() =>
            {
                Input.SetMouseButton(button, false);
                if (button != 0) return;
                (pressed as IPointerUpHandler)?.OnPointerUp(Pointer());
                if (clicked != null && Handler<IPointerClickHandler>(UIHit()) == clicked) ((IPointerClickHandler)clicked).OnPointerClick(Pointer());
                pressed = clicked = dragged = null;
            });
        }

        /// <summary>
        /// Enter and exit go only to the nearest handler at or above the hit object, while Unity
        /// sends them to each object between the old and new hover and their common parent.
        /// </summary>
        private void MoveTo(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            var hit = UIHit();
            if (hit == hovered) return;
            (Handler<IPointerExitHandler>(hovered) as IPointerExitHandler)?.OnPointerExit(Pointer());
            hovered = hit;
            (Handler<IPointerEnterHandler>(hovered) as IPointerEnterHandler)?.OnPointerEnter(Pointer());
        }

        /// <summary>
        /// Each event gets a new PointerEventData holding only the position, while Unity's input
        /// module keeps one per pointer and fills in the button, press position, delta and pressed
        /// object.
        /// </summary>
        private PointerEventData Pointer() => new PointerEventData(EventSystem.current) { position = Input.mousePosition };

        private GameObject UIHit(Vector2? at = null)
        {
            var results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(at == null ? Pointer() : new PointerEventData(EventSystem.current) { position = at.Value }, results);
            return results.Select(r => r.gameObject).FirstOrDefault();
        }

        /// <summary>The first component of type T on the object or its parents.</summary>
        private static Component Handler<T>(GameObject gameObject)
        {
            for (var t = gameObject == null ? null : gameObject.transform; t != null; t = t.parent)
            {
                if (t.gameObject.GetComponent<T>() is Component c) return c;
            }
            return null;
        }

        /// <summary>The active UI (texts, images, values, pointer areas) and the world's cells and actors.</summary>
        public string Show()
        {
            var text = new StringBuilder();
            foreach (var root in Scene.RootObjects.Where(r => r.name == "UI")) ShowUI(root, "UI", text);
            foreach (var world in Scene.RootObjects.Where(r => r.name == "World" || r.name == "EditorWorld")) ShowWorld(world, text);
            return text.ToString();
        }

        private static void ShowUI(GameObject g, string path, StringBuilder text)
        {
            if (!g.activeSelf) return;
            var parts = new List<string>();
            var button = g.GetComponent<Button>();
            if (button != null) parts.Add(button.interactable ? "[button]" : "[button, not interactable]");
            if (g.GetComponent<Text>() is Text label && label.text.Length > 0)
            {
                parts.Add("\"" + label.text.Replace("\n", "\\n") + "\"");
            }
            if (g.GetComponent<Image>() is Image image && image.enabled && (image.sprite != null || image.color.a < 1)) parts.Add($"image {image.sprite?.name ?? "(none)"}{(image.color.a < 1 ? $" alpha {image.color.a:0.##}" : "")}");
            if (parts.Count > 0 && button == null && g.transform.parent.GetComponent<Button>() == null) parts.Add($"at ({g.transform.position.x:0},{g.transform.position.y:0})");
            if (g.GetComponent<Slider>() is Slider slider) parts.Add($"slider {slider.value:0.##}");
            if (g.GetComponent<Toggle>() is Toggle toggle) parts.Add(toggle.isOn ? "toggle on" : "toggle off");
            if (g.GetComponent<InputField>() is InputField field) parts.Add($"field \"{field.text}\"");
            if (g.GetComponent<Dropdown>() is Dropdown dropdown && dropdown.options.Count > 0) parts.Add($"drop-down {dropdown.options[dropdown.value].text}");
            if (g.GetComponent<IPointerDownHandler>() != null && button == null && g.transform is RectTransform rt)
            {
                var r = rt.ScreenRect;
                parts.Add($"pointer area from ({r.x:0},{r.y:0}) to ({r.x + r.width:0},{r.y + r.height:0})");
            }
            if (parts.Count > 0) text.AppendLine($"  {(path.StartsWith("UI/Views/") ? path.Substring(9) : path)}: {string.Join(" ", parts)}");
            foreach (Transform child in g.transform)
            {
                var same = g.transform.Cast<Transform>().Where(t => t.name == child.name).ToList();
                var name = same.Count > 1 ? $"{child.name}#{same.IndexOf(child) + 1}" : child.name;
                ShowUI(child.gameObject, path + "/" + name, text);
            }
        }

        /// <summary>Cell and actor sprites by their names' first letters, as the README's legend says.</summary>
        private static readonly Dictionary<string, char> Legend = new Dictionary<string, char>
        {
            { "Grass", '.' }, { "Wall", '#' }, { "Empty", ' ' }, { "Door Closed", 'D' }, { "Door Open", 'd' },
            { "BlueKeyDoor", 'b' }, { "GreenKeyDoor", 'g' }, { "RedKeyDoor", 'r' }, { "CrackedWall", 'c' },
            { "Lava", 'l' }, { "Ice", 'i' }, { "Water", 'w' }, { "WaterStone", 's' },
            { "Dude", '@' }, { "Boulder", 'O' }, { "Gem", '*' }, { "Hugger", 'H' }, { "Marcher", 'M' },
            { "BlueKey", 'B' }, { "RedKey", 'R' }, { "GreenKey", 'G' }, { "Bomb", 'X' }, { "Squidy", 'Q' },
            { "Spider", 'S' }, { "Explosion", '%' },
        };

        private static void ShowWorld(GameObject world, StringBuilder text)
        {
            var cells = new Dictionary<(int, int), char>();
            foreach (Transform cell in world.transform)
            {
                var m = Regex.Match(cell.name, @"X:(-?\d+),Y:(-?\d+)");
                if (!m.Success) continue;
                var sprites = cell.gameObject.GetComponentsInChildren<SpriteRenderer>(false).Where(s => s.sprite != null).ToList();
                var top = sprites.LastOrDefault(s => s.gameObject != cell.gameObject) ?? sprites.FirstOrDefault();
                cells[(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value))] = top == null ? '?' : Legend.TryGetValue(top.sprite.name, out var c) ? c : '?';
            }
            if (cells.Count == 0) return;
            var width = cells.Keys.Max(k => k.Item1) + 1;
            var height = cells.Keys.Max(k => k.Item2) + 1;
            text.AppendLine($"  {world.name} {width}x{height}:");
            for (var y = 0; y < height; y++)
            {
                text.AppendLine("  |" + new string(Enumerable.Range(0, width).Select(x => cells.TryGetValue((x, y), out var c) ? c : '?').ToArray()) + "|");
            }
        }
    }
}
