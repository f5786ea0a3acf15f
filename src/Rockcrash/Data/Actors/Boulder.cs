/*
 * A pushable boulder. It plays a thud when it comes to rest, and if it drops into water it leaves
 * a stepping stone behind.
 */
using PelroNia.Common.Data.Grid;
using PelroNia.Rockcrash.Data.Effects;
using PelroNia.Rockcrash.Prototype;

namespace PelroNia.Rockcrash.Data.Actors
{
    public class Boulder : PushableActor
    {
        private const string FallToRestClipName = "Audio/SFX/Boulder-Fall";

        public Boulder( World world, Cell cell ) : base( ActorType.Boulder, world, cell )
        {
        }

        protected override void StoppedFalling()
        {
            PlaySFX( FallToRestClipName );
        }

        /// <summary>
        /// Runs between the drop's shrink animation and the actor's removal, so Cell still refers
        /// to the drop cell.
        /// </summary>
        protected override void OnDropped()
        {
            if ( Cell.Type == CellType.Water )
            {
                Cell.Type = CellType.WaterStone;
            }
        }
    }
}
