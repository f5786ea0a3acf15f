/*
 * A monster that follows walls, and explodes into gems across the surrounding 3×3 area when it
 * dies.
 */
using PelroNia.Common.Data.Grid;
using PelroNia.Rockcrash.Prototype;

namespace PelroNia.Rockcrash.Data.Actors
{
    public class Hugger : Monster
    {
        public Hugger( World world, Cell cell ) : base( ActorType.Hugger, world, cell, 0.2f )
        {
        }

        /// <summary>
        /// Keeps to the right-hand wall. Starting from the last direction, or South, it checks
        /// right, ahead, left and then back. For example, after moving North it tries East, North,
        /// West, South.
        /// </summary>
        protected override Direction GetMoveDirection()
        {
            var cursor = LastDirection != Direction.None ? LastDirection : Direction.South;
            // Turning twice faces the cursor backwards. The loop's first turn then lands on the
            // side listed first in the summary.
            cursor = cursor.RotateAntiClockwise().RotateAntiClockwise();

            for ( var index = 0; index < 4; ++index )
            {
                cursor = cursor.RotateAntiClockwise();
                if ( !TryGetNeighbour( Cell, cursor, out var neighbour ) ) continue;
                if ( !CanEnter( neighbour ) ) continue;

                return cursor;
            }

            return Direction.None;
        }

        public override void Kill()
        {
            // Cell is captured first because base.Kill runs RemoveFromWorld, which sets Cell to
            // null.
            var originalCell = Cell;
            base.Kill();

            ExplodeInToGems( originalCell );
        }

        private void ExplodeInToGems( Cell originalCell )
        {
            // Gems fly out from the hugger's old position.
            var origin = originalCell.Transform.position;
            var originalCoordinate = originalCell.Coordinate;

            for ( var x = originalCoordinate.X - 1; x <= originalCoordinate.X + 1; ++x )
            {
                for ( var y = originalCoordinate.Y - 1; y <= originalCoordinate.Y + 1; ++y )
                {
                    var cellCoordinate = new Coordinate( x, y );

                    if ( !World.Grid.InBounds( cellCoordinate ) ) continue;

                    var cell = World.Grid[cellCoordinate];

                    // Destroyable cells are cleared before the spawn check, so they can receive a
                    // gem.
                    if ( cell.Info.IsDestroyable )
                    {
                        cell.Type = CellType.Empty;
                    }

                    // The Kill overrides shown here remove the victim from its cells, so a cell
                    // emptied this way also qualifies for a gem. Killing another Hugger sets off
                    // its own explosion.
                    if ( cell.Actor != null )
                    {
                        cell.Actor.Kill();
                    }

                    // Grass becomes Empty when a gem appears on it. Other cell types get no gem.
                    if ( cell.Actor == null && ( cell.Type == CellType.Empty || cell.Type == CellType.Grass ) )
                    {
                        cell.Type = CellType.Empty;

                        // Spawning goes through World and is cast to Gem, so SpawnActor must
                        // return a Gem for ActorType.Gem.
                        var gem = ( Gem )World.SpawnActor( ActorType.Gem, cell );
                        gem.SpawnFrom( origin );
                    }
                }
            }
        }
    }
}
