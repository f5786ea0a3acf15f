/*
 * Builds reusable animation segments for world objects. Each one wraps a CoefficientSegment whose
 * callback receives a coefficient c. The callback sets the transform by linear interpolation, so c
 * = 0 gives the start values and c = 1 gives the end values. Actors chain these segments with
 * SegmentBuilder ahead of follow-up actions.
 */
using System;
using PelroNia.Common.Data.Objects;
using PelroNia.Common.Sequencer;
using Random = UnityEngine.Random;
using Vector3 = UnityEngine.Vector3;
using Quaternion = UnityEngine.Quaternion;

namespace PelroNia.Rockcrash.Data.Actors
{
    public static class ActorEffects
    {
        public static ISegment SpinAndShrink( WorldObject wo, float duration, float targetAngle, float startScale,
            float endScale )
        {
            // The scale at c is startScale - c * scaleDelta. For example, with 1 → 0.5 and angle
            // 720, c = 0.5 gives scale 0.75 and rotation 360°.
            var scaleDelta = startScale - endScale;

            return new CoefficientSegment( duration, c =>
            {
                var angle = c * targetAngle;
                var scale = startScale - c * scaleDelta;

                wo.Transform.localScale = new Vector3( scale, scale, 1 );
                wo.Transform.localRotation = Quaternion.Euler( 0f, 0f, angle );
            } );
        }

        public static ISegment Tween( WorldObject wo, Vector3 start, Vector3 end, float duration )
        {
            var delta = end - start;
            // The start position is applied when the segment is built, not when it first updates.
            wo.Transform.position = start;

            return new CoefficientSegment( duration, c =>
            {
                wo.Transform.position = start + delta * c;
            } );
        }
        
        public static ISegment Spawn( WorldObject wo, Vector3 start, Vector3 end, float startScale, float finalScale, float duration )
        {
            var scaleDelta = finalScale - startScale;
            var positionDelta = end - start;

            // Scale and position are snapped to their start values at build time, so the object
            // never shows its old pose. For example, 0.5 → 1 at c = 0.5 gives scale 0.75, halfway
            // along the path.
            wo.Transform.localScale = new Vector3( startScale, startScale, 1 );
            wo.Transform.position = start;

            return new CoefficientSegment( duration, c =>
            {
                var scale = startScale + c * scaleDelta;
                
                wo.Transform.localScale = new Vector3( scale, scale, 1 );
                wo.Transform.position = start + positionDelta * c;
            } );
        }
    }    
}
