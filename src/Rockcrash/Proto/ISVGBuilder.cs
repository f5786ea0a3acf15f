/*
 * Fluent builder. AddLine returns the builder so lines can be chained, and ToSprite produces the
 * resulting sprite.
 */
using UnityEngine;

namespace PelroNia.Rockcrash.Proto
{
    public interface ISVGBuilder
    {
        ISVGBuilder AddLine(Vector2 start, Vector2 end, Color color, float thickness, float pattern);
        Sprite ToSprite();
    }
}
