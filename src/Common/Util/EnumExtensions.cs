/*
 * Reflection helpers that list the values of an enum type and parse a name into one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelroNia.Common.Util
{
    public static class EnumExtensions
    {
        /// <summary>
        /// Non-enum types give an empty sequence, unlike the generic overload below, where
        /// Enum.GetValues throws.
        /// </summary>
        public static IEnumerable<T> GetValues<T>(this Type t)
        {
            return t.IsEnum ? Enum.GetValues(t).Cast<T>() : Enumerable.Empty<T>();
        }

        public static IEnumerable<T> GetValues<T>()
        {
            return Enum.GetValues(typeof (T)).Cast<T>();
        }

        public static IEnumerable<T> GetValues<T>(this object e)
        {
            return e.GetType().GetValues<T>();
        }

        /// <summary>
        /// Names are matched ignoring case; unknown names make Enum.Parse throw.
        /// </summary>
        public static T ToEnum<T>(this string value)
        {
            return (T)Enum.Parse(typeof(T), value, true);
        }
    }
}
