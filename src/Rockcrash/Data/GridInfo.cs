/*
 * Converts between grid coordinates and world positions, with CellSize 64 over PositionScale 100,
 * so one cell spans 0.64 world units. Grid Y grows downward while world Y grows upward, so Y is
 * negated in both directions.
 */
using PelroNia.Common.Data.Grid;
using System;
using UnityEngine;

namespace PelroNia.Rockcrash.Data
{
    public class GridInfo
    {
        public float CellSize { get; } = 64f;
        public float PositionScale { get; } = 100f;
        public float GridToWorld { get; }
        public float WorldToGrid { get; }
        public Vector3 CellOffset { get; }

        public GridInfo()
        {
            GridToWorld = CellSize / PositionScale;
            WorldToGrid = PositionScale / CellSize;
            CellOffset = new Vector3(CellSize / 2, -CellSize / 2);
        }

        public Vector3 GridCoordinateToSpriteCenter(Coordinate c)
        {
            // Example: (2, 1) becomes (2.5, -1.5) * 0.64 = (1.6, -0.96, 0).
            Vector3 loc = new Vector3(c.X + 0.5f, -(c.Y + 0.5f), 0);
            return loc * CellSize / PositionScale;
        }

        public Coordinate WorldPointToGridCoordinate(Vector3 worldSpace)
        {
            Vector3 gridSpace = worldSpace * PositionScale / CellSize;
            // Floors rather than truncates, so points left of or above the origin give negative
            // coordinates; (1.6, -0.96) maps back to (2, 1).
            return new Coordinate((int)Math.Floor(gridSpace.x), (int)Math.Floor(-gridSpace.y));
        }
    }
}
