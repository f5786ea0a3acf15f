/*
 * Static access to one shared generator seeded with 0. Every run produces the same sequence, and
 * each call from anywhere advances it for all callers.
 */
namespace PelroNia.Common.Util
{
    public static class RNG
    {
        private static readonly IRandomNumberGenerator RandomNumberGenerator = new SeededRandomNumberGenerator(0);

        public static float NextFloat() => RandomNumberGenerator.NextFloat();

        public static float NextFloat(float inclusiveMin, float exclusiveMax) => RandomNumberGenerator.NextFloat(inclusiveMin, exclusiveMax);

        public static int NextInt(int inclusiveMin, int exclusiveMax) => RandomNumberGenerator.NextInt(inclusiveMin, exclusiveMax);

        public static bool NextBool() => RandomNumberGenerator.NextBool();

        public static float Coeff() => RandomNumberGenerator.Coeff();

        /// <summary>
        /// passPct is a percentage from 0 to 100.
        /// </summary>
        public static bool Chance(double passPct) => RandomNumberGenerator.Chance(passPct);
    }
}
