/*
 * The base for living actors that crushing can kill. Their death is animated instead of instant.
 */
using PelroNia.Common.Sequencer;
using PelroNia.Rockcrash.Prototype;

namespace PelroNia.Rockcrash.Data.Actors
{
    public class Creature : Actor
    {
        public Creature( ActorType type, World world, Cell cell ) : base( type, world, cell )
        {
        }

        /// <summary>
        /// Leaves the grid immediately, so the cells are free for others, but keeps the object
        /// alive for the 2 s animation. It spins 720° and shrinks to half its current scale, then
        /// destroys itself. Update must keep being called for the destruction to happen.
        /// </summary>
        public override void Kill()
        {
            IsAlive = false;
            RemoveFromWorld();

            var startScale = Transform.localScale.x;
            var endScale = startScale * 0.5f;

            Segment = SegmentBuilder.Begin()
                .Add( ActorEffects.SpinAndShrink( this, 2f, 720f, startScale, endScale ) )
                .Do( Destroy )
                .ToSegment();
        }
    }
}
