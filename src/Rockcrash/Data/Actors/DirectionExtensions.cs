/*
 * Turns a grid direction a quarter turn either way, so movement rules can derive the next heading
 * from the current one; the Hugger's wall-following builds its search order from these turns.
 */
using PelroNia.Common.Data.Grid;

namespace PelroNia.Rockcrash.Data.Actors
{
    public static class DirectionExtensions
    {
        /// <summary>
        /// None and any other value map to None.
        /// </summary>
        public static Direction RotateClockwise(this Direction current )
        {
            // Two calls turn a direction around, for example North to East to South.
            switch ( current )
            {
                case Direction.North: return Direction.East;
                case Direction.East:  return Direction.South;
                case Direction.South: return Direction.West;
                case Direction.West:  return Direction.North;
                default:              return Direction.None;
            }
        }

        /// <summary>
        /// Reverses RotateClockwise: applying both in turn returns any of the four compass
        /// directions unchanged, and None maps to None.
        /// </summary>
        public static Direction RotateAntiClockwise(this Direction current )
        {
            switch ( current )
            {
                case Direction.North: return Direction.West;
                case Direction.East:  return Direction.North;
                case Direction.South: return Direction.East;
                case Direction.West:  return Direction.South;
                default:              return Direction.None;
            }
        }
    }
}
