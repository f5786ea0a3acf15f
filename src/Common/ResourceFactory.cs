/*
 * Caches Unity Resources.Load results by name for the lifetime of the process. ClonePrefab
 * instantiates a fresh copy of a cached prefab.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PelroNia.Common
{
    public static class ResourceFactory
    {
        private static readonly IDictionary<string, object> resourceByName = new Dictionary<string, object>();

        public static T Load<T>(string resourceName) where T : Object
        {
            // Entries are keyed by name alone, and a null result is cached too. Later calls for
            // that name return the first call's object cast to T.
            if (!resourceByName.TryGetValue(resourceName, out var value))
            {
                value = Resources.Load<T>(resourceName);
                resourceByName[resourceName] = value;
            }
            return (T)value;
        }

        public static GameObject ClonePrefab(string prefabName)
        {
            var prefab = Load<GameObject>(prefabName);
            return Object.Instantiate(prefab);
        }
    }
}
