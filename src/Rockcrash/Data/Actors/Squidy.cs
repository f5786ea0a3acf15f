using System;
using PelroNia.Common.Data.Grid;
using PelroNia.Rockcrash.Prototype;

namespace PelroNia.Rockcrash.Data.Actors
{
    public class Squidy : Monster
    {
        public Squidy( World world, Cell cell ) : base( ActorType.Squidy, world, cell, 0.4f )
        {
        }

        /// <summary>
        /// Chases the player one step at a time along the axis with the larger distance, falling
        /// back to the other axis when blocked. Stays still when the player is dead.
        /// </summary>
        protected override Direction GetMoveDirection()
        {
            if ( !World.Player.IsAlive )
            {
                return Direction.None;
            }

            var toPlayer = World.Player.Cell.Coordinate - Cell.Coordinate;

            var absX = Math.Abs( toPlayer.X );
            var absY = Math.Abs( toPlayer.Y );

            // On a zero offset the direction defaults to West or North, but the absX/absY check
            // stops a move on that axis.
            var directionX = toPlayer.X <= 0 ? Direction.West : Direction.East;
            var canMoveX = absX != 0 && CanEnter( GetNeighbour( Cell, directionX ) );

            var directionY = toPlayer.Y <= 0 ? Direction.North : Direction.South;
            var canMoveY = absY != 0 && CanEnter( GetNeighbour( Cell, directionY ) );

            // Ties go to X: an offset of (3, -3) tries West before North.
            var xScoreHigher = absX >= absY;
            
            if( xScoreHigher )
            {
                if ( canMoveX ) return directionX;
                if ( canMoveY ) return directionY;
                return Direction.None;
            }

            if ( canMoveY ) return directionY;
            if ( canMoveX ) return directionX;
            return Direction.None;
        }
    }
}
