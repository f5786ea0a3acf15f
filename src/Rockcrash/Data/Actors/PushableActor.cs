/*
 * Pieces the player can push sideways. A push moves the actor into the next open cell immediately,
 * then animates. On ice the push repeats in the same direction, and afterwards the actor returns
 * to the falling/resting loop.
 */
using PelroNia.Common.Data.Grid;
using PelroNia.Common.Sequencer;
using PelroNia.Rockcrash.Data.Effects;

namespace PelroNia.Rockcrash.Data.Actors
{
    public class PushableActor : FallingActor
    {
        public PushableActor( ActorType type, Prototype.World world, Cell cell ) : base( type, world, cell )
        {
        }
        
        public bool TryPush( Direction direction, float duration )
        {
            // An actor that is dropping or moving (floating or falling) cannot be pushed. Only
            // East and West are accepted.
            if ( IsDropping || IsMoving ) return false;
            if ( direction != Direction.East && direction != Direction.West ) return false;

            if ( !TryGetNeighbour( Cell, direction, out var destinationCell ) ) return false;
            // The destination must be open and empty. Pushing never crushes anything.
            if ( !destinationCell.Info.IsOpen || destinationCell.Actor != null ) return false;

            StartPushing( direction, destinationCell, duration );
            return true;
        }

        private void StartPushing( Direction direction, Cell destination, float duration )
        {
            var startPos = Cell.Transform.position;
            var endPos = destination.Transform.position;

            // Destination is set only so MoveToDestination can take over the cell at once. The
            // grid shows the new position during the whole tween.
            Destination = destination;
            MoveToDestination();

            Segment = SegmentBuilder.Begin()
                .Add( ActorEffects.Tween( this, startPos, endPos, duration ) )
                .Do( () =>
                {
                    if ( TryDrop() ) return;
                    if ( !IsAlive ) return;
                    // On ice it slides again with the same duration until the next push is
                    // blocked. Then it rests, and resting may begin a fall.
                    if ( Cell.Type == CellType.Ice && TryPush( direction, duration ) ) return;
                    
                    StartResting();
                } )
                .ToSegment();
        }
    }
}
