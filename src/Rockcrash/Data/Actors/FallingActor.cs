/*
 * Gives an actor gravity through a loop of segment states. Resting polls each frame for a fall or
 * tumble. Floating pauses before the first move. Falling tweens one cell at a time and keeps
 * falling while it can, possibly crushing a creature below. Landing triggers StoppedFalling and
 * returns to resting. IsMoving is true from floating until rest.
 */
using PelroNia.Common.Data.Grid;
using PelroNia.Common.Sequencer;
using PelroNia.Rockcrash.Prototype;
using Vector3 = UnityEngine.Vector3;

namespace PelroNia.Rockcrash.Data.Actors
{
    public class FallingActor : Actor
    {
        private const float FallDuration = 0.2f;

        protected bool IsMoving
        {
            get;
            private set;
        }

        public FallingActor( ActorType type, World world, Cell cell ) : base( type, world, cell )
        {
            // Enters the resting loop through the segment system instead of calling StartResting
            // directly.
            Segment = new DelegateSegment( StartResting );
        }

        public void Break()
        {
        }

        protected void StartResting()
        {
            // Dead actors, such as a bomb that exploded or an actor killed mid-fall, must not
            // re-enter the loop.
            if ( !IsAlive ) return;

            IsMoving = false;
            Segment = new WhileSegment( () =>
            {
                // Returning true keeps waiting. When movement is possible, StartFloating replaces
                // Segment and false ends this condition.
                if ( CanFall( false ) || CanTumble( Direction.West ) || CanTumble( Direction.East ) )
                {
                    StartFloating();
                    return false;
                }

                return true;
            } );
        }

        private void StartFloating()
        {
            IsMoving = true;
            Segment = SegmentBuilder.Begin()
                .Wait( FallDuration )
                .Do( () =>
                {
                    // The check is made again after the pause because the grid may have changed. A
                    // fall starting from rest has no momentum, so it never crushes a creature
                    // below.
                    if ( CanFall( false ) )
                    {
                        StartFalling( Direction.South );
                    }
                    else if ( CanTumble( Direction.West ) )
                    {
                        StartFalling( Direction.West );
                    }
                    else if ( CanTumble( Direction.East ) )
                    {
                        StartFalling( Direction.East );
                    }
                    else
                    {
                        StartResting();
                    }
                } )
                .ToSegment();
        }

        private void StartFalling( Direction direction )
        {
            IsMoving = true;
            // GetNeighbour is unchecked here, but CanFall and CanTumble have already confirmed
            // that the cell is in bounds.
            Destination = GetNeighbour( Cell, direction );

            if ( Destination.Actor != null )
            {
                // The target can only be occupied when CanFall allowed crushing, which requires a
                // Creature.
                if ( !( Destination.Actor is Creature creature ) ) throw new System.InvalidOperationException( "Trying to squish non-creature" );
                
                creature.Kill();
                // Hitting a monster kills both the monster and the falling actor. Any other
                // creature dies, and the actor carries on into its cell.
                if ( creature is Monster )
                {
                    Kill();
                    return;
                }
            }

            // Reserves the target while the tween runs.
            Destination.Actor = this;

            var startPos = Cell.Transform.position;
            var endPos = Destination.Transform.position;

            Segment = SegmentBuilder.Begin()
                .Add( ActorEffects.Tween( this, startPos, endPos, FallDuration ) )
                .Do( () =>
                {
                    MoveToDestination();

                    // A drop cell ends the fall. So does a death during the tween, for example
                    // from a bomb nearby.
                    if ( TryDrop() ) return;
                    if ( !IsAlive ) return;

                    // Momentum is true now, so with CrushesCreatures an actor that keeps falling
                    // kills a creature it lands on. Tumbling tries West before East.
                    if ( CanFall( true ) )
                    {
                        StartFalling( Direction.South );
                    }
                    else if ( CanTumble( Direction.West ) )
                    {
                        StartFalling( Direction.West );
                    }
                    else if ( CanTumble( Direction.East ) )
                    {
                        StartFalling( Direction.East );
                    }
                    else
                    {
                        StoppedFalling();
                        StartResting();
                    }
                } )
                .ToSegment();
        }

        protected virtual void StoppedFalling()
        {
        }

        /// <summary>
        /// Returns false at the bottom edge or when the cell below is closed. It returns true when
        /// that cell is empty. For an occupied cell, it returns true only for a crushing type, with
        /// momentum, onto a Creature.
        /// </summary>
        private bool CanFall( bool hasMomentum )
        {
            if ( !TryGetNeighbour( Cell, Direction.South, out var fallNeighbour ) ) return false;
            if ( !fallNeighbour.Info.IsOpen ) return false;
            if ( fallNeighbour.Actor == null ) return true;

            if ( !Info.CrushesCreatures ) return false;

            var otherActor = fallNeighbour.Actor;

            var otherActorIsCreature = otherActor is Creature;

            return hasMomentum && otherActorIsCreature;
        }

        /// <summary>
        /// Rolls off only another FallingActor below. The side cell and the cell under it must both
        /// be CellType.Empty and unoccupied. For example, a boulder on a gem slides West if the
        /// west cell and the one below it are clear.
        /// </summary>
        private bool CanTumble( Direction direction )
        {
            if ( !TryGetNeighbour( Cell, Direction.South, out var fallNeighbour ) ) return false;
            if ( fallNeighbour.Actor == null || !( fallNeighbour.Actor is FallingActor ) ) return false;

            if ( !TryGetNeighbour( Cell, direction, out var tumbleTargetCell ) ) return false;
            if ( tumbleTargetCell.Type        != CellType.Empty ||
                 tumbleTargetCell.Actor       != null ) return false;

            if ( !TryGetNeighbour( tumbleTargetCell, Direction.South, out var tumbleTargetFallNeighbour ) ) return false;
            if ( tumbleTargetFallNeighbour.Type  != CellType.Empty ||
                 tumbleTargetFallNeighbour.Actor != null ) return false;

            return true;
        }
    }
}
