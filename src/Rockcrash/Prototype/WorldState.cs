/*
 * The three states a world can be in: playing, won or lost.
 */
namespace PelroNia.Rockcrash.Prototype
{
    public enum WorldState
    {
        Playing,
        Victory,
        GameOver,
    }
}
