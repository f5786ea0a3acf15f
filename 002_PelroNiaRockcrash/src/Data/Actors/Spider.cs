using PelroNia.Common.Data.Grid;
using PelroNia.Rockcrash.Prototype;

namespace PelroNia.Rockcrash.Data.Actors
{
    public class Spider : Monster
    {
        private const float NorthMoveDuration = 0.4f;
        private const float SouthMoveDuration = 0.2f;

        public Spider( World world, Cell cell ) : base( ActorType.Spider, world, cell, 0.2f )
        {
        }

        /// <summary>
        /// Walks on a vertical line. From rest it tries south first; afterwards it keeps its
        /// direction and turns back only when blocked. Moving south takes 0.2s, moving north 0.4s.
        /// </summary>
        protected override Direction GetMoveDirection()
        {
            if ( LastDirection == Direction.NONE )
            {
                if ( CanEnter( Direction.SOUTH ) )
                {
                    MoveDuration = SouthMoveDuration;
                    return Direction.SOUTH;
                }

                if ( CanEnter( Direction.NORTH ) )
                {
                    MoveDuration = NorthMoveDuration;
                    return Direction.NORTH;
                }

                return Direction.NONE;
            }

            if ( LastDirection == Direction.SOUTH )
            {
                // MoveDuration is left unchanged when continuing south, because it was already set
                // to the south value when this direction began.
                if ( CanEnter( Direction.SOUTH ) ) return Direction.SOUTH;

                if ( CanEnter( Direction.NORTH ) )
                {
                    MoveDuration = NorthMoveDuration;
                    return Direction.NORTH;
                }

                return Direction.NONE;
            }

            // Reached only when the last move was north.
            if ( CanEnter( Direction.NORTH ) ) return Direction.NORTH;

            if ( CanEnter( Direction.SOUTH ) )
            {
                MoveDuration = SouthMoveDuration;
                return Direction.SOUTH;
            }

            return Direction.NONE;
        }

        private bool CanEnter( Direction direction )
        {
            return TryGetNeighbour( Cell, direction, out var neighbour ) && CanEnter( neighbour );
        }
    }
}
