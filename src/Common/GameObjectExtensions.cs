/*
 * Path-based lookup and small component helpers for GameObjects. A path is names joined by "/".
 * Find resolves the first name among the root objects of the active scene and hands the rest to
 * FindChild, which walks one direct child per name, including inactive ones. GetPath builds the
 * same form upward from an object, so its result can be passed back to Find as long as the root is
 * in the active scene and no sibling along the way shares a name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace PelroNia.Common
{
    public static class GameObjectExtensions
    {
        /// <summary>
        /// For "Canvas/Panel/OK" the root is "Canvas" and FindChild receives "Panel/OK"; a single
        /// name returns the root itself. A root that is not found throws ArgumentException.
        /// </summary>
        public static GameObject Find(string path)
        {
            if (path is null) throw new ArgumentException("Invalid path specified: " + path);

            var parts = path.Split('/');
            var rootName = parts[0];
            var root = FindRootObject(rootName);
            if (root == null) throw new ArgumentException("Failed to find root game object: " + rootName);

            if (parts.Length == 1) return root;

            var childPath = string.Join("/", parts.Skip(1));
            return root.FindChild(childPath);
        }

        private static GameObject FindRootObject(string name)
        {
            var scene = SceneManager.GetActiveScene();
            var roots = scene.GetRootGameObjects();
            return roots.FirstOrDefault(r => r.name == name);
        }

        public static GameObject FindChild(this GameObject parent, string path)
        {
            var current = parent;
            foreach (var part in path.Split('/'))
            {
                // GetComponentsInChildren lists the whole subtree, so the parent test keeps only
                // direct children. The first child with a matching name wins, and no match throws
                // ArgumentException.
                current = current.GetComponentsInChildren<Transform>(true)
                                 .Where(t => t.parent == current.transform)
                                 .Select(t => t.gameObject)
                                 .FirstOrDefault(go => go.name == part);
                if (current == null) throw new ArgumentException("Failed to find child:" + part + " in path:" + path);
            }

            return current;
        }

        /// <summary>
        /// Same walk as FindChild, but a missing name returns false with child left null instead of
        /// throwing.
        /// </summary>
        public static bool TryFindChild(this GameObject parent, string path, out GameObject child)
        {
            child = null;
            var current = parent;
            foreach (var part in path.Split('/'))
            {
                current = current.GetComponentsInChildren<Transform>(true)
                                 .Where(t => t.parent == current.transform)
                                 .Select(t => t.gameObject)
                                 .FirstOrDefault(go => go.name == part);

                if (current == null) return false;
            }
            child = current;
            return true;
        }

        /// <summary>
        /// Lazy: direct children are read only as the result is enumerated. A null predicate
        /// accepts all of them.
        /// </summary>
        public static IEnumerable<GameObject> GetChildren(this GameObject parent, Func<GameObject, bool> predicate = null)
        {
            predicate = predicate ?? (o => true);
            foreach (Transform transform in parent.transform)
            {
                if (predicate(transform.gameObject))
                    yield return transform.gameObject;
            }
        }

        public static string GetPath(this GameObject gameObject)
        {
            var path = gameObject.name;
            var parent = gameObject.transform;
            while (parent.parent != null)
            {
                parent = parent.parent;
                path = parent.name + "/" + path;
            }
            return path;
        }

        public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
        {
            var component = gameObject.GetComponent<T>();
            if (component == null)
            {
                component = gameObject.AddComponent<T>();
            }
            return component;
        }

        /// <summary>
        /// The component may be null when absent; the action receives it as is.
        /// </summary>
        public static void WithComponent<T>(this GameObject gameObject, Action<T> action)
        {
            var component = gameObject.GetComponent<T>();
            action(component);
        }

        public static void WithComponents<T1, T2>(this GameObject gameObject, Action<T1, T2> action)
        {
            var component1 = gameObject.GetComponent<T1>();
            var component2 = gameObject.GetComponent<T2>();
            action(component1, component2);
        }
    }
}
