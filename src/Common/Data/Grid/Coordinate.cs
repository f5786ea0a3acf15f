/*
 * Immutable integer grid point with value equality, addition and subtraction, quarter-turn
 * rotation and inclusive rectangular enumeration.
 */
namespace PelroNia.Common.Data.Grid
{
    using System.Collections.Generic;

    public struct Coordinate
    {
        public static readonly Coordinate Zero = new Coordinate(0, 0);

        public Coordinate(int x, int y)
        {
            this.X = x;
            this.Y = y;
        }

        public int X { get; }

        public int Y { get; }

        public override string ToString()
        {
            return $"(X:{this.X},Y:{this.Y})";
        }

        public override bool Equals(object obj)
        {
            // Anything that is not a Coordinate, including null, is unequal.
            if ((obj is Coordinate) == false)
            {
                return false;
            }

            var other = (Coordinate)obj;
            return other.X == this.X && other.Y == this.Y;
        }

        public override int GetHashCode()
        {
            var hashCode = 1861411795;
            hashCode = hashCode * -1521134295 + base.GetHashCode();
            hashCode = hashCode * -1521134295 + this.X.GetHashCode();
            hashCode = hashCode * -1521134295 + this.Y.GetHashCode();
            return hashCode;
        }

        /// <summary>
        /// Adds component by component, so adding a CoordinateOffset.For result moves one cell in
        /// that direction.
        /// </summary>
        public static Coordinate operator +(Coordinate lhs, Coordinate rhs) => new Coordinate(lhs.X + rhs.X, lhs.Y + rhs.Y);

        public static Coordinate operator -(Coordinate lhs, Coordinate rhs) => new Coordinate(lhs.X - rhs.X, lhs.Y - rhs.Y);

        public Coordinate RotateClockwise(int times)
        {
            var rotatedCoordinate = new Coordinate(this.X, this.Y);
            for (var i = 0; i < times; ++i)
            {
                // Each pass maps (x, y) to (-y, x). With north as negative y this turns clockwise,
                // so East (1,0) becomes South (0,1) and then West (-1,0). Zero or negative times
                // return the point unchanged.
                rotatedCoordinate = new Coordinate(-rotatedCoordinate.Y, rotatedCoordinate.X);
            }

            return rotatedCoordinate;
        }

        public static IEnumerable<Coordinate> GetRange(Coordinate from, Coordinate to)
        {
            // Both bounds are inclusive and x is the outer loop: (0,0) to (1,1) yields (0,0),
            // (0,1), (1,0), (1,1). If from is beyond to on either axis, nothing is yielded.
            for (var x = from.X; x <= to.X; ++x)
            {
                for (var y = from.Y; y <= to.Y; ++y)
                {
                    yield return new Coordinate(x, y);
                }
            }
        }
    }
}
