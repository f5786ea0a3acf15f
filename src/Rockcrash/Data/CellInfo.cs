/*
 * Holds per-terrain data: a fixed type and sprite name, plus settable flags for walking,
 * destroying, dropping, opening and pathing.
 */
using System;

namespace PelroNia.Rockcrash.Data
{
    public class CellInfo
    {
        public CellType Type { get; }
        public string SpriteName { get; }
        public bool IsWalkable { get; set; }
        public bool IsDestroyable { get; set; }
        public bool IsDrop { get; set; }
        public bool IsOpen { get; set; }
        public bool IsPathable { get; set; }

        public CellInfo(CellType type, string spriteName)
        {
            Type = type;
            SpriteName = spriteName;
        }
    }
}
