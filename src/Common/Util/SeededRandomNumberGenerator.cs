/*
 * Implements the generator interface over System.Random with a fixed seed.
 */
using System;

namespace PelroNia.Common.Util
{
    public class SeededRandomNumberGenerator : IRandomNumberGenerator
    {
        private readonly Random random;

        public SeededRandomNumberGenerator(int seed)
        {
            random = new Random(seed);
        }

        public float NextFloat() => (float)random.NextDouble();
        /// <summary>
        /// Scales a [0,1) draw: min 2, max 6 and a draw of 0.25 give 3.
        /// </summary>
        public float NextFloat(float min, float max) => (float)random.NextDouble() * (max - min) + min;
        public int NextInt(int inclusiveMin, int exclusiveMax) => random.Next(inclusiveMin, exclusiveMax);
        public float Coeff() => (float)random.NextDouble();

        /// <summary>
        /// 25 becomes 0.25, so the result is true when the draw is below it. Values outside 0..100
        /// are clamped, so 0 never passes and 100 always passes.
        /// </summary>
        public bool Chance(double passPct)
        {
            passPct = Math.Max(Math.Min(passPct, 100), 0) / 100;
            var result = random.NextDouble();
            return result < passPct;
        }

        public bool NextBool() => random.Next(0, 2) == 0;
    }
}
