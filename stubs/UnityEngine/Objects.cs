// Stand-in for the Unity engine's object model: objects, components, the transform hierarchy,
// destroy at the end of the frame and deep-copying Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName = string.Empty;

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        /// <summary>A destroyed object compares equal to null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            var aNull = a is null || a.destroyed;
            var bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name;

        /// <summary>Takes effect at the end of the current frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            Engine.QueueDestroy(obj);
        }

        /// <summary>The host runs one scene and loads no other, so every object already lasts.</summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null, false);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            var sourceObject = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var clone = sourceObject.CloneTree(map, inScene: true);
            clone.name = sourceObject.name + "(Clone)";
            clone.FixUpClone(map);
            if (parent != null)
            {
                clone.transform.SetParent(parent, worldPositionStays);
            }
            Engine.Activate(clone, false);
            return (T)map[original];
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf_ = true;
        internal bool inScene;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            components.Add(new Transform { gameObject = this });
            if (inScene) Scene.Roots.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeSelf_;
        public bool activeInHierarchy => activeSelf_ && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf_ == value) return;
            var was = activeInHierarchy;
            activeSelf_ = value;
            Engine.Activate(this, was);
        }

        public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => c is T && !c.destroyed);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            if (component is Transform newTransform)
            {
                // A RectTransform takes the plain Transform's place, keeping its place in the tree.
                newTransform.TakeOver(transform);
                components[0] = newTransform;
                return newTransform;
            }
            components.Add(component);
            if (component is MonoBehaviour behaviour) Engine.Added(behaviour);
            return component;
        }

        /// <summary>Self first, then the descendants depth first, in sibling order.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var result = new List<T>();
            Collect(this, result, includeInactive);
            return result.ToArray();
        }

        private static void Collect<T>(GameObject gameObject, List<T> result, bool includeInactive)
        {
            if (!includeInactive && !gameObject.activeInHierarchy) return;
            result.AddRange(gameObject.components.Where(c => !c.destroyed).OfType<T>());
            foreach (var child in gameObject.transform.children.ToList())
            {
                Collect(child.gameObject, result, includeInactive);
            }
        }

        internal IEnumerable<GameObject> SelfAndDescendants()
        {
            yield return this;
            foreach (var child in transform.children.ToList())
            {
                foreach (var g in child.gameObject.SelfAndDescendants()) yield return g;
            }
        }

        internal GameObject CloneTree(Dictionary<Object, Object> map, bool inScene)
        {
            var clone = new GameObject(name, inScene) { activeSelf_ = activeSelf_ };
            map[this] = clone;
            clone.components.Clear();
            foreach (var component in components.Where(c => !c.destroyed))
            {
                var copy = component.CloneComponent();
                copy.gameObject = clone;
                clone.components.Add(copy);
                map[component] = copy;
            }
            foreach (var child in transform.children)
            {
                var childClone = child.gameObject.CloneTree(map, inScene);
                Scene.Roots.Remove(childClone);
                childClone.transform.parentTransform = clone.transform;
                clone.transform.children.Add(childClone.transform);
            }
            return clone;
        }

        /// <summary>References into the copied tree point at the copies; run-time listeners are not copied.</summary>
        internal void FixUpClone(Dictionary<Object, Object> map)
        {
            foreach (var copy in map.Values.OfType<Component>())
            {
                for (var type = copy.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = field.GetValue(copy);
                        // Only a field that holds an Object directly is remapped. Objects inside a
                        // list or array still point at the originals, whereas Unity's Instantiate
                        // also remaps references held in serialized lists and arrays.
                        if (value is Object o && map.TryGetValue(o, out var mapped)) field.SetValue(copy, mapped);
                        else if (value is UnityEventBase) field.SetValue(copy, Activator.CreateInstance(value.GetType()));
                    }
                }
                if (copy is MonoBehaviour behaviour && inScene) Engine.Added(behaviour);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>
        /// MemberwiseClone copies every field, serialized or not, and the copy is shallow, so a
        /// list or array field is shared by the original and the copy. Unity's Instantiate copies
        /// only serialized fields and gives serialized lists and arrays their own copies.
        /// </summary>
        internal virtual Component CloneComponent() => (Component)MemberwiseClone();
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        private Vector3 localPositionValue;

        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value, true);
        }

        public virtual Vector3 localPosition
        {
            get => localPositionValue;
            set => localPositionValue = value;
        }

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition);
            set
            {
                if (parentTransform is null) { localPosition = value; return; }
                var local = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
                var scale = parentTransform.lossyScale;
                localPosition = new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
            }
        }

        public Quaternion rotation => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
        public Vector3 lossyScale => parentTransform is null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            var was = gameObject.activeInHierarchy;
            var world = position;
            if (parentTransform is null) Scene.Roots.Remove(gameObject);
            else parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent is null) { if (gameObject.inScene) Scene.Roots.Add(gameObject); }
            else newParent.children.Add(this);
            if (worldPositionStays) position = world;
            Engine.Activate(gameObject, was);
        }

        public void SetAsFirstSibling() => MoveAmongSiblings(0);

        public void SetAsLastSibling() => MoveAmongSiblings(-1);

        private void MoveAmongSiblings(int index)
        {
            if (parentTransform is null) Scene.Roots.Move(gameObject, index);
            else parentTransform.children.Move(this, index);
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        internal void TakeOver(Transform old)
        {
            parentTransform = old.parentTransform;
            children = old.children;
            foreach (var child in children) child.parentTransform = this;
            localScale = old.localScale;
            localRotation = old.localRotation;
            parentTransform?.children.Replace(old, this);
        }

        internal override Component CloneComponent()
        {
            var copy = (Transform)base.CloneComponent();
            copy.children = new List<Transform>();
            copy.parentTransform = null;
            return copy;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; }
        private float z;

        /// <summary>The parent's rect in its own space; the screen when there is no UI parent.</summary>
        private Rect ParentRect => parent is RectTransform p ? p.rect : new Rect(0, 0, Screen.width, Screen.height);

        public Rect rect
        {
            get
            {
                var parentSize = ParentRect.size;
                var w = (anchorMax.x - anchorMin.x) * parentSize.x + sizeDelta.x;
                var h = (anchorMax.y - anchorMin.y) * parentSize.y + sizeDelta.y;
                return new Rect(-pivot.x * w, -pivot.y * h, w, h);
            }
        }

        private Vector2 AnchorReference
        {
            get
            {
                var parentRect = ParentRect;
                return parentRect.min + Vector2.Scale(Vector2.Lerp(anchorMin, anchorMax, pivot), parentRect.size);
            }
        }

        public override Vector3 localPosition
        {
            get { var p = AnchorReference + anchoredPosition; return new Vector3(p.x, p.y, z); }
            set { anchoredPosition = (Vector2)value - AnchorReference; z = value.z; }
        }

        /// <summary>The rect on the screen, in pixels from the bottom left.</summary>
        public Rect ScreenRect
        {
            get
            {
                var r = rect;
                var scale = lossyScale;
                var min = (Vector2)position + Vector2.Scale(r.min, scale);
                return new Rect(min.x, min.y, r.width * scale.x, r.height * scale.y);
            }
        }
    }

    public class Behaviour : Component
    {
        private bool enabledValue = true;

        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (this is MonoBehaviour behaviour && gameObject.activeInHierarchy && gameObject.inScene && behaviour.awoken)
                {
                    Engine.Call(behaviour, value ? "OnEnable" : "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        internal override Component CloneComponent()
        {
            var copy = (MonoBehaviour)base.CloneComponent();
            copy.awoken = false;
            copy.started = false;
            return copy;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type argument is ignored, so AddComponent here never adds the required component.
        /// Unity adds any required component that is missing when the component carrying this
        /// attribute is added.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    internal static class ListExtensions
    {
        public static void Move<T>(this List<T> list, T item, int index)
        {
            list.Remove(item);
            if (index < 0) list.Add(item); else list.Insert(index, item);
        }

        public static void Replace<T>(this List<T> list, T old, T item)
        {
            var i = list.IndexOf(old);
            if (i >= 0) list[i] = item;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        /// <summary>
        /// Every Scene value here reads the same shared root list. In Unity a Scene stands for one
        /// of possibly several loaded scenes and returns only that scene's roots.
        /// </summary>
        public GameObject[] GetRootGameObjects() => UnityEngine.Scene.Roots.Where(r => r != null).ToArray();
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene();
    }
}

namespace UnityEngine
{
    /// <summary>The one scene: its root objects in order.</summary>
    public static class Scene
    {
        internal static readonly List<GameObject> Roots = new List<GameObject>();

        public static IReadOnlyList<GameObject> RootObjects => Roots.Where(r => r != null).ToList();
    }
}
