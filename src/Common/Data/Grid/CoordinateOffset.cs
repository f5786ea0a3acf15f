/*
 * Maps each compass Direction to its one-cell grid step, where north is negative y, and maps a
 * step back to its Direction by searching the same table.
 */
namespace PelroNia.Common.Data.Grid
{
    using System.Collections.Generic;
    using System.Linq;

    public static class CoordinateOffset
    {
        private static readonly IDictionary<Direction, Coordinate> offsetByDirection = new Dictionary<Direction, Coordinate>()
        {
            { Direction.None, Coordinate.Zero },
            { Direction.North, new Coordinate(0, -1) },
            { Direction.East, new Coordinate(1, 0) },
            { Direction.South, new Coordinate(0, 1) },
            { Direction.West, new Coordinate(-1, 0) },
        };

        public static Coordinate For(Direction direction)
        {
            return offsetByDirection[direction];
        }

        public static Direction ToDirection(Coordinate coordinate)
        {
            // This is a linear search over the five entries. A coordinate with no entry, such as
            // (1,1), makes First throw InvalidOperationException.
            return offsetByDirection.First(kvp => kvp.Value.Equals(coordinate)).Key;
        }
    }
}
