/*
 * A monster that moves only vertically. It keeps its heading until blocked, then reverses. With no
 * heading it tries South first. Going north is slower (0.4 s per cell) than going south (0.2 s).
 */
using PelroNia.Common.Data.Grid;
using PelroNia.Rockcrash.Prototype;

namespace PelroNia.Rockcrash.Data.Actors
{
    public class Spider : Monster
    {
        private const float NorthMoveDuration = 0.4f;
        private const float SouthMoveDuration = 0.2f;

        public Spider( World world, Cell cell ) : base( ActorType.Spider, world, cell, SouthMoveDuration )
        {
        }

        protected override Direction GetMoveDirection()
        {
            // No heading means the first Think, or a turn when the spider was blocked both ways
            // and waited.
            if ( LastDirection == Direction.None )
            {
                if ( CanEnter( Direction.South ) )
                {
                    MoveDuration = SouthMoveDuration;
                    return Direction.South;
                }

                if ( CanEnter( Direction.North ) )
                {
                    MoveDuration = NorthMoveDuration;
                    return Direction.North;
                }

                return Direction.None;
            }

            if ( LastDirection == Direction.South )
            {
                // MoveDuration is kept when the spider continues, and is reset only when it
                // changes direction.
                if ( CanEnter( Direction.South ) ) return Direction.South;

                if ( CanEnter( Direction.North ) )
                {
                    MoveDuration = NorthMoveDuration;
                    return Direction.North;
                }

                return Direction.None;
            }

            // The spider was heading North.
            if ( CanEnter( Direction.North ) ) return Direction.North;

            if ( CanEnter( Direction.South ) )
            {
                MoveDuration = SouthMoveDuration;
                return Direction.South;
            }

            return Direction.None;
        }

        /// <summary>
        /// Overloads the base CanEnter by direction. A cell outside the grid counts as blocked.
        /// </summary>
        private bool CanEnter( Direction direction )
        {
            return TryGetNeighbour( Cell, direction, out var neighbour ) && CanEnter( neighbour );
        }
    }
}
