/*
 * Kinds of actor. None is the enum default (0), and the three key members are the values Player
 * stores as held collectibles.
 */
namespace PelroNia.Rockcrash.Data.Actors
{
    public enum ActorType
    {
        None,
        Player,
        Boulder,
        Gem,
        Hugger,
        Marcher,
        BlueKey,
        RedKey,
        GreenKey,
        Bomb,
        Squidy,
        Spider,
    }
}
