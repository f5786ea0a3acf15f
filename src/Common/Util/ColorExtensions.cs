/*
 * Colour helpers: replace the alpha, or blend two colours channel by channel.
 */
using UnityEngine;

namespace PelroNia.Common.Util
{
    public static class ColorExtensions
    {
        public static Color WithAlpha(this Color color, float alpha) => new Color(color.r, color.g, color.b, alpha);

        public static Color Interpolate(Color lhs, Color rhs, float f)
        {
            return new Color(Interpolate(lhs.r, rhs.r, f), Interpolate(lhs.g, rhs.g, f), Interpolate(lhs.b, rhs.b, f), Interpolate(lhs.a, rhs.a, f));
        }

        /// <summary>
        /// Linear and unclamped: lhs 0.2 and rhs 0.6 give 0.4 at f 0.5 and 0.8 at f 1.5.
        /// </summary>
        private static float Interpolate(float lhs, float rhs, float f)
        {
            return lhs + ((rhs - lhs) * f);
        }
    }
}
