/*
 * Clamp(12, 0, 10) gives 10; when min exceeds max the result is max.
 */
using System;
using PelroNia.Common;

namespace PelroNia.Common.Util
{
    public static class MathUtil
    {
        public static int Clamp(int value, int min, int max) => Math.Min(Math.Max(min, value), max);
    }
}
