/*
 * A falling gem. It can animate in from a point, counts toward GemsCollected when collected, and
 * thuds when it comes to rest.
 */
using PelroNia.Common.Sequencer;
using PelroNia.Rockcrash.Prototype;

namespace PelroNia.Rockcrash.Data.Actors
{
    public class Gem : FallingActor
    {
        private const string GemCollectedClipName = "Audio/SFX/Gem-Collected";
        private const string FallToRestClipName = "Audio/SFX/Boulder-Fall";

        public Gem( World world, Cell cell ) : base( ActorType.Gem, world, cell )
        {
        }

        /// <summary>
        /// Replaces the resting segment set up by the constructor. The gem grows from 0.5 to 1
        /// while flying from origin to its cell over 0.2 s, and only then starts resting. This
        /// means it cannot fall during the flight.
        /// </summary>
        public void SpawnFrom(UnityEngine.Vector3 origin)
        {
            Segment = SegmentBuilder.Begin()
                .Add( ActorEffects.Spawn( this, origin, Cell.Transform.position, 0.5f, 1f, 0.2f ) )
                .Do( StartResting )
                .ToSegment();
        }

        public void Collect()
        {
            AudioManager.PlaySFX( GemCollectedClipName );

            // The stat is incremented before Kill, although World stays set after Kill anyway.
            ++World.Stats.GemsCollected;
            
            Kill();
        }

        protected override void StoppedFalling()
        {
            PlaySFX( FallToRestClipName );
        }
    }
}
