/*
 * Holds static per-type data looked up by Actor: the sprite name and whether a falling actor of
 * that type may crush creatures.
 */
namespace PelroNia.Rockcrash.Data.Actors
{
    public class ActorInfo
    {
        public ActorType Type
        {
            get;
        }

        public string SpriteName
        {
            get;
        }

        /// <summary>
        /// FallingActor.CanFall reads this. It is the only flag that lets a falling actor move into
        /// a cell occupied by a creature.
        /// </summary>
        public bool CrushesCreatures
        {
            get;
            set;
        }

        public ActorInfo( ActorType type, string spriteName )
        {
            Type = type;
            SpriteName = spriteName;
        }
    }
}
