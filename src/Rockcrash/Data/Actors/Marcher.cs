/*
 * Defines a monster that paces along a horizontal line. Monster calls GetMoveDirection each time
 * it thinks, and LastDirection holds the previous result; if both sides are blocked, it returns
 * None and the monster waits.
 */
using PelroNia.Common.Data.Grid;
using PelroNia.Rockcrash.Prototype;

namespace PelroNia.Rockcrash.Data.Actors
{
    public class Marcher : Monster
    {
        public Marcher( World world, Cell cell ) : base( ActorType.Marcher, world, cell, 0.2f )
        {
        }

        /// <summary>
        /// Walks west from rest and keeps going in its last direction, turning back only when
        /// blocked.
        /// </summary>
        protected override Direction GetMoveDirection()
        {
            var direction = LastDirection != Direction.None ? LastDirection : Direction.West;
            if ( CheckDirection( direction ) ) return direction;

            // LastDirection only ever holds West, East or None here, so this gives the reverse
            // heading; for example, when blocked going East it tries West.
            var nextDirection = direction == Direction.West ? Direction.East : Direction.West;
            if ( CheckDirection( nextDirection ) ) return nextDirection;

            return Direction.None;
        }

        private bool CheckDirection( Direction direction )
        {
            // The bounds check comes first, so an off-grid neighbour is never passed to CanEnter.
            return TryGetNeighbour( Cell, direction, out var neighbour ) && CanEnter( neighbour );
        }
    }
}
