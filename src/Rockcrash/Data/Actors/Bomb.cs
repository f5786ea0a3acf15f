/*
 * A pushable, falling bomb that explodes when it comes to rest. The explosion empties destroyable
 * cells, shows an Explosion effect, and kills any occupant in the 3×3 block around it.
 */
using PelroNia.Common.Data.Grid;
using PelroNia.Rockcrash.Data.Effects;

namespace PelroNia.Rockcrash.Data.Actors
{
    public class Bomb : PushableActor
    {
        private const string BombExplodeClipName = "Audio/SFX/Bomb-Explode";

        public Bomb( Prototype.World world, Cell cell ) : base( ActorType.Bomb, world, cell )
        {
        }

        protected override void StoppedFalling()
        {
            Prototype.AudioManager.PlaySFX( BombExplodeClipName );

            var origin = Cell.Coordinate;
            // Covers dx and dy from -1 to 1, nine cells including the bomb's own. Cells outside
            // the grid are skipped.
            for ( var dx = -1; dx <= 1; dx++ )
            {
                for ( var dy = -1; dy <= 1; dy++ )
                {
                    var cursor = origin + new Coordinate( dx, dy );
                    if ( !World.Grid.InBounds( cursor ) ) continue;

                    var cell = World.Grid[cursor];
                    if ( cell.Info.IsDestroyable )
                    {
                        cell.Type = CellType.Empty;
                    }

                    // Every in-bounds cell gets the effect, even ones that are not destroyable.
                    new Explosion( cell );

                    // The centre cell holds the bomb itself, so the bomb kills itself here. The
                    // StartResting that FallingActor calls next then returns immediately because
                    // IsAlive is false.
                    cell.Actor?.Kill();
                }
            }
        }
    }
}
