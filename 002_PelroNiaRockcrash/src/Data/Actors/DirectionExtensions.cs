using PelroNia.Common.Data.Grid;

namespace PelroNia.Rockcrash.Data.Actors
{
    public static class DirectionExtensions
    {
        /// <summary>
        /// NONE and any other value map to NONE.
        /// </summary>
        public static Direction RotateClockwise(this Direction current )
        {
            switch ( current )
            {
                case Direction.NORTH: return Direction.EAST;
                case Direction.EAST:  return Direction.SOUTH;
                case Direction.SOUTH: return Direction.WEST;
                case Direction.WEST:  return Direction.NORTH;
                default:              return Direction.NONE;
            }
        }

        public static Direction RotateAntiClockwise(this Direction current )
        {
            switch ( current )
            {
                case Direction.NORTH: return Direction.WEST;
                case Direction.EAST:  return Direction.NORTH;
                case Direction.SOUTH: return Direction.EAST;
                case Direction.WEST:  return Direction.SOUTH;
                default:              return Direction.NONE;
            }
        }
    }
}
