/*
 * Lazily creates and caches one shared instance per view type; later calls return the cached
 * instance.
 */
namespace PelroNia.Common.UI
{
    using System;
    using System.Collections.Generic;

    public static class ViewSource
    {
        private static readonly IDictionary<Type, object> SharedViewByType = new Dictionary<Type, object>();

        public static T GetSharedView<T>()
        {
            if (SharedViewByType.TryGetValue(typeof(T), out var view))
            {
                return (T)view;
            }

            // T needs a public parameterless constructor, or CreateInstance throws
            // MissingMethodException.
            var newView = Activator.CreateInstance<T>();
            SharedViewByType[typeof(T)] = newView;
            return newView;
        }
    }
}
