/*
 * Declares an empty generic class with no members.
 */
namespace PelroNia.Rockcrash.Data
{
    public class Hashset<T>
    {
    }
}
