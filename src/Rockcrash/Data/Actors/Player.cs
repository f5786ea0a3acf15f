/*
 * Player actor that moves across the grid in response to InputDirection. While idle, its Segment
 * is a WhileSegment whose condition keeps calling TryMove. A successful move replaces that Segment
 * with a tween sequence. When the tween ends, the player settles in the new cell, then checks for
 * dropping, death and ice sliding before it waits for input again. TryMove checks the target cell
 * first and then pushes, collects or simply steps. Steps and pushes are counted on World.Stats.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PelroNia.Common.Data.Grid;
using PelroNia.Common.Data.Objects;
using PelroNia.Common.Sequencer;
using PelroNia.Rockcrash.Prototype;
using UnityEngine;

namespace PelroNia.Rockcrash.Data.Actors
{
    public class Player : Creature
    {
        private const string GrassClearClipName = "Audio/SFX/Grass-Clear";
        private const string PlayerDiedClipName = "Audio/SFX/Player-Died";
        private const string DoorUnlockClipName = "Audio/SFX/Door-Unlock";

        /// <summary>
        /// Used by both the walk tween and the push, so the player and the pushed actor move over
        /// the same 0.2 duration.
        /// </summary>
        private const float MoveDuration = 0.2f;

        public Direction InputDirection { get; set; }

        /// <summary>
        /// Holds key types. Duplicates are allowed, and Remove takes only one occurrence, so two
        /// blue keys open two blue doors.
        /// </summary>
        public ObservableCollection<ActorType> CollectiblesHeld { get; } =
            new ObservableCollection<ActorType>();

        public Player(World world, Cell cell) : base(ActorType.Player, world, cell)
        {
            // A new player starts idle, waiting for a direction.
            StartWaitingForInput();
        }

        public override void Kill()
        {
            base.Kill();

            PlayDeathSFX();
        }

        protected override void PlayDeathSFX()
        {
            PlaySFX(PlayerDiedClipName, 1f);
        }

        private void StartWaitingForInput()
        {
            Segment = new WhileSegment(() =>
            {
                // Returning true keeps waiting. It returns false only after a move has started,
                // and by then StartMove has already replaced Segment.
                if (InputDirection == Direction.None)
                    return true;

                var moved = TryMove(InputDirection);
                return !moved;
            });
        }

        private bool TryMove(Direction direction)
        {
            // The checks run in this order: outside the grid, not walkable, then a locked door.
            // CanEnterCell is the only check with side effects.
            if (!TryGetNeighbour(Cell, direction, out var destination))
                return false;
            if (!destination.Info.IsWalkable)
                return false;
            if (!CanEnterCell(destination))
                return false;

            // Gem comes before the general Collectible case, so gems go through Collect and other
            // collectibles through CollectItem(this).
            switch (destination.Actor)
            {
                case PushableActor pushable:
                    
                    // The player advances only if the pushable actually moved. A blocked push
                    // leaves the player in place and returns false.
                    var pushed = pushable.TryPush(direction, MoveDuration);
                    if (pushed)
                    {
                        World.Stats.BouldersPushed += 1;
                        StartMove(direction, destination);
                        return true;
                    }
                    return false;

                case Gem gem:
                    gem.Collect();
                    StartMove(direction, destination);
                    return true;

                case Collectible collectible:
                    collectible.CollectItem(this);
                    StartMove(direction, destination);
                    return true;

                default:
                    StartMove(direction, destination);
                    return true;
            }
        }

        private void StartMove(Direction direction, Cell destination)
        {
            // Counted before the creature check, so stepping into a creature counts as a step even
            // though the player dies instead of moving.
            World.Stats.StepsTaken += 1;

            if (destination.Actor is Creature)
            {
                Kill();
                return;
            }
            if (destination.Type == CellType.Grass)
            {
                destination.Type = CellType.Empty;
                PlaySFX(GrassClearClipName, 1f);
            }

            // The cell is claimed before the tween, so its Actor already points at the player
            // during the move.
            Destination = destination;
            Destination.Actor = this;

            // Only East and West set the sprite's horizontal scale. Other directions keep the last
            // facing.
            switch (direction)
            {
                case Direction.East:
                    Transform.localScale = new Vector3(1, 1, 1);
                    break;
                case Direction.West:
                    Transform.localScale = new Vector3(-1, 1, 1);
                    break;
            }

            var start = Cell.Transform.position;
            var end = Destination.Transform.position;
            Segment = SegmentBuilder.Begin()
                .Add(ActorEffects.Tween(this, start, end, MoveDuration))
                .Do(() =>
                {
                    // The arrival order matters. First settle in the cell, then let a drop take
                    // priority, then stop if dead. If the cell is Ice, the player retries the same
                    // direction and keeps sliding until it lands on a non-ice cell or the next
                    // cell is blocked. Otherwise it waits for input.
                    MoveToDestination();
                    if (TryDrop()) return;
                    if (!IsAlive) return;
                    if (Cell.Type == CellType.Ice && TryMove(direction)) return;
                    StartWaitingForInput();
                }).ToSegment();
        }

        private bool CanEnterCell(Cell cell)
        {
            // A door cell needs a matching held key. TryUseKey spends one key, turns the door into
            // Empty and plays the unlock sound, so the door stays open afterwards.
            switch (cell.Type)
            {
                case CellType.BlueKeyDoor:
                    return TryUseKey(ActorType.BlueKey);
                case CellType.RedKeyDoor:
                    return TryUseKey(ActorType.RedKey);
                case CellType.GreenKeyDoor:
                    return TryUseKey(ActorType.GreenKey);
                default:
                    return true;
            }
            bool TryUseKey(ActorType keyType)
            {
                if (CollectiblesHeld.Contains(keyType))
                {
                    CollectiblesHeld.Remove(keyType);
                    cell.Type = CellType.Empty;
                    AudioManager.PlaySFX(DoorUnlockClipName, 1f);
                    return true;
                }
                return false;
            }
        }
    }
}
