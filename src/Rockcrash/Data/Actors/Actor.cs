/*
 * The base class for grid pieces. An actor occupies one Cell and can reserve a second Destination
 * cell while it moves. All of its behaviour runs as a single ISegment, which Update advances each
 * frame. Subclasses switch behaviour by replacing Segment, and setting Segment to null halts it. A
 * move sets Destination, writes the actor into Destination.Actor, and ends with MoveToDestination.
 * RemoveFromWorld clears both cell links. Landing on a drop cell swaps in a shrink-and-remove
 * sequence.
 */
using System;
using PelroNia.Common;
using PelroNia.Common.Data.Grid;
using PelroNia.Common.Data.Objects;
using PelroNia.Common.Sequencer;
using PelroNia.Rockcrash.Prototype;
using UnityEngine;

namespace PelroNia.Rockcrash.Data.Actors
{
    public class Actor : SpriteObject
    {
        public ActorType Type
        {
            get;
        }

        public ActorInfo Info
        {
            get;
        }
        
        /// <summary>
        /// The cell this actor currently owns. While the actor is in the world, Cell.Actor points
        /// back at it. Both are null once the actor is removed.
        /// </summary>
        public Cell Cell
        {
            get; 
            set;
        }

        /// <summary>
        /// A cell reserved for an in-progress move. During the move, both Cell and Destination have
        /// their Actor set to this actor, so other pieces treat both as occupied.
        /// </summary>
        public Cell Destination
        {
            get; 
            set;
        }

        public bool IsAlive
        {
            get;
            protected set;
        } = true;

        protected World World
        {
            get;
            private set;
        }

        /// <summary>
        /// The running behaviour. Subclasses chain states by assigning a new segment from inside
        /// the current one's callbacks.
        /// </summary>
        protected ISegment Segment
        {
            get;
            set;
        }
        
        /// <summary>
        /// Set once a drop begins and never cleared. PushableActor refuses pushes while it is set.
        /// </summary>
        protected bool IsDropping
        {
            get;
            set;
        }

        private readonly AudioSource audioSource;

        /// <summary>
        /// Place runs before Info is looked up. Place only needs the grid, so this order works.
        /// </summary>
        public Actor( ActorType type, World world, Cell cell ) : base( type.ToString() )
        {
            Type = type;
            Place( world, cell );

            Info = GameData.Static.GizmoInfoByType[Type];
            SpriteName = Info.SpriteName;
            Layer = 1;

            audioSource = AudioManager.AttachSFXSource( GameObject );
        }

        /// <summary>
        /// Links the actor and the cell both ways and snaps the transform to the cell. It throws if
        /// the cell is already occupied, so callers must clear a cell before reusing it.
        /// </summary>
        public void Place( World world, Cell cell )
        {
            if ( cell.Actor != null ) throw new InvalidOperationException( $"Cell {cell.Coordinate} already contains actor" );

            World = world;

            Cell = cell;
            Cell.Actor = this;

            Transform.position = Cell.Transform.position;
        }

        /// <summary>
        /// A null segment (after Kill or a drop) or a finished segment makes this a no-op.
        /// </summary>
        public void Update( float elapsedTime )
        {
            if ( Segment == null || Segment.State == SegmentState.Finished )
                return;

            Segment.Update( elapsedTime );
        }

        /// <summary>
        /// Kills instantly. The actor leaves the grid, its behaviour stops, and its object is
        /// destroyed. Creature overrides this to animate first.
        /// </summary>
        public virtual void Kill()
        {
            IsAlive = false;
            RemoveFromWorld();

            Segment = null;
            Destroy();
        }

        protected virtual void PlayDeathSFX()
        {
        }
        
        /// <summary>
        /// Releases the reserved Destination as well as Cell. Without this, a kill in mid-move
        /// would leave a phantom occupant.
        /// </summary>
        protected void RemoveFromWorld()
        {
            if ( Cell != null )
            {
                Cell.Actor = null;
                Cell = null;
            }

            if ( Destination != null )
            {
                Destination.Actor = null;
                Destination = null;
            }
        }

        /// <summary>
        /// Precondition: Destination is not null. The old cell is emptied and the reservation
        /// becomes the owned cell.
        /// </summary>
        protected void MoveToDestination()
        {
            Cell.Actor = null;

            Cell = Destination;
            Cell.Actor = this;

            Destination = null;
        }

        /// <summary>
        /// Does no bounds check. Use it only when the neighbour is already known to be inside the
        /// grid.
        /// </summary>
        protected Cell GetNeighbour( Cell origin, Direction direction )
        {
            var neighbourCoordinate = origin.Coordinate + CoordinateOffset.For( direction );
            return World.Grid[neighbourCoordinate];
        }

        /// <summary>
        /// neighbour is null whenever the result is false.
        /// </summary>
        protected bool TryGetNeighbour( Cell origin, Direction direction, out Cell neighbour )
        {
            neighbour = null;

            var neighbourCoordinate = origin.Coordinate + CoordinateOffset.For( direction );
            if ( !World.Grid.InBounds( neighbourCoordinate ) ) return false;

            neighbour = World.Grid[neighbourCoordinate];
            return true;
        }

        protected void PlaySFX( string clipName, float volumeScale = 1f )
        {
            var clip = ResourceFactory.Load<AudioClip>( clipName );
            audioSource.PlayOneShot( clip, volumeScale );
        }

        /// <summary>
        /// Checks the cell the actor occupies now, so callers run this after MoveToDestination.
        /// </summary>
        protected bool TryDrop()
        {
            if ( !Cell.Info.IsDrop ) return false;

            Drop();
            return true;
        }

        private void Drop()
        {
            IsDropping = true;
            // targetAngle is 0, so the actor does not rotate. It only shrinks from scale 1 to 0.5
            // over 0.4 s. OnDropped runs while Cell is still set, and the removal afterwards
            // matches Kill.
            Segment = SegmentBuilder.Begin()
                .Add( ActorEffects.SpinAndShrink( this, 0.4f, 0f, 1f, 0.5f ) )
                .Do( OnDropped )
                .Do( () =>
                {
                    IsAlive = false;
                    RemoveFromWorld();

                    Segment = null;
                    Destroy();
                } )
                .ToSegment();

            // The death sound starts with the animation, not when the actor is removed.
            PlayDeathSFX();
        }

        protected virtual void OnDropped()
        {
        }
    }
}
