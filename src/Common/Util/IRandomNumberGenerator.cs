/*
 * Random source for floats, ints with an inclusive minimum and exclusive maximum, booleans and
 * chance tests.
 */
namespace PelroNia.Common.Util
{
    public interface IRandomNumberGenerator
    {
        float NextFloat();

        float NextFloat(float min, float max);

        int NextInt(int inclusiveMin, int exclusiveMax);

        float Coeff();

        bool Chance(double passPct);

        bool NextBool();
    }
}
