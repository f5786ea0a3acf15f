/*
 * Key items that fall like boulders. A key is collected when it lands directly above the player,
 * or when CollectItem is called directly.
 */
using PelroNia.Common.Data.Grid;
using PelroNia.Rockcrash.Prototype;

namespace PelroNia.Rockcrash.Data.Actors
{
    public class Collectible : FallingActor
    {
        private const string CollectedClipName = "Audio/SFX/Gem-Collected";

        public Collectible( ActorType type, World world, Cell cell ) : base( type, world, cell )
        {
        }

        /// <summary>
        /// Kill only unlinks the cells and destroys the object. World is left set, so the stats
        /// update after it still works.
        /// </summary>
        public void CollectItem( Player collector )
        {
            collector.CollectiblesHeld.Add( Type );

            AudioManager.PlaySFX( CollectedClipName );

            Kill();

            World.Stats.ProgressCollectedItems.Add( Type );
        }

        /// <summary>
        /// Only the cell directly south counts. An item at the bottom row never auto-collects.
        /// </summary>
        protected override void StoppedFalling()
        {
            if ( !TryGetNeighbour( Cell, Direction.South, out var collectNeighbour ) )
                return;

            if ( collectNeighbour.Actor is Player player )
            {
                CollectItem( player );
            }
        }
    }
}
