/*
 * A short-lived explosion sprite attached to a cell. Over 0.2 s it grows from scale 0.5 to 1, over
 * 0.8 s it shrinks to 0.1, and then it destroys itself.
 */
using PelroNia.Common.Data.Objects;
using PelroNia.Common.Timeline;

namespace PelroNia.Rockcrash.Data.Effects
{
    public class Explosion : SpriteObject
    {
        public Explosion( Cell origin ) : base( "Explosion" )
        {
            // Parenting to the cell makes the effect follow the cell's transform.
            SetParent( origin, false );
            SpriteName = "World/Effects/Explosion";

            Layer = 3;

            TimelineBuilder.Create()
                .WithCoeff( 0.2f,
                    c =>
                    {
                        // Each step stops once the object has already been destroyed elsewhere.
                        if ( HasBeenDestroyed ) return;
                        var scale = 0.5f + ( c * 0.5f );
                        Transform.localScale = new UnityEngine.Vector3( scale, scale, 1f );
                    } )
                .WithCoeff( 0.8f,
                    c =>
                    {
                        if ( HasBeenDestroyed ) return;
                        // At c = 1 the scale is 1 - 0.9 = 0.1, not zero.
                        var scale = 1 - ( c * 0.9f );
                        Transform.localScale = new UnityEngine.Vector3( scale, scale, 1f );
                    } )
                .Do( () =>
                {
                    if ( HasBeenDestroyed ) return;
                    Destroy();
                } )
                .Play();
        }
    }
}
