/*
 * The base class for roaming enemies. Think asks the subclass for a direction through
 * GetMoveDirection. With no direction, the monster waits 0.2 s and thinks again. Otherwise it
 * tweens one cell over MoveDuration and thinks again after arriving, forming a continuous loop. A
 * monster stepping onto the player kills the player.
 */
using PelroNia.Common.Data.Grid;
using PelroNia.Common.Sequencer;
using PelroNia.Rockcrash.Prototype;

namespace PelroNia.Rockcrash.Data.Actors
{
    public class Monster : Creature
    {
        private const string MonsterDiedClipName = "Audio/SFX/Player-Died";
        
        /// <summary>
        /// Stores whatever the last Think chose, including None after being blocked. Subclasses
        /// read it to keep their heading.
        /// </summary>
        protected Direction LastDirection
        {
            get;
            private set;
        }

        /// <summary>
        /// Seconds per one-cell move. Subclasses may change it before each move, as Spider does.
        /// </summary>
        protected float MoveDuration
        {
            get;
            set;
        }

        public Monster( ActorType type, World world, Cell cell, float moveDuration = 0.2f ) : base( type, world, cell )
        {
            MoveDuration = moveDuration;
            Segment = new DelegateSegment( Think );
        }

        /// <summary>
        /// Creature.Kill starts the death animation. The stat and sound follow.
        /// </summary>
        public override void Kill()
        {
            base.Kill();

            ++World.Stats.MonstersKilled;
            PlaySFX( MonsterDiedClipName );
        }

        private void StartWaiting()
        {
            Segment = SegmentBuilder.Begin()
                .Wait( 0.2f )
                .Do( Think )
                .ToSegment();
        }

        private void StartMoving( Cell destination )
        {
            // The player dies before the cell is reserved. Only a Player may be in the target,
            // because CanEnter allows no other occupant.
            if ( destination.Actor is Player player )
            {
                player.Kill();
            }

            Destination = destination;
            Destination.Actor = this;

            var startPos = Cell.Transform.position;
            var endPos = Destination.Transform.position;

            Segment = SegmentBuilder.Begin()
                .Add( ActorEffects.Tween( this, startPos, endPos, MoveDuration ) )
                .Do( () =>
                {
                    MoveToDestination();
                    Think();
                } )
                .ToSegment();
        }

        private void Think()
        {
            LastDirection = GetMoveDirection();

            if ( LastDirection == Direction.None )
            {
                StartWaiting();
                return;
            }

            var moveTarget = GetNeighbour( Cell, LastDirection );
            StartMoving( moveTarget );
        }

        protected virtual Direction GetMoveDirection()
        {
            return Direction.None;
        }

        protected bool CanEnter( Cell cell )
        {
            // A cell can be entered when it is pathable and is either empty or holds the player.
            return cell.Info.IsPathable && ( cell.Actor == null || cell.Actor is Player );
        }
    }
}
