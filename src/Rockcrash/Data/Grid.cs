/*
 * Builds a fixed-size board of cells under one world object, each starting as Grass and placed at
 * its sprite center through GridInfo. Cells sit in a flat array in column-major order, and the
 * coordinate indexer rejects out-of-range coordinates before indexing.
 */
using PelroNia.Common.Data.Grid;
using PelroNia.Common.Data.Objects;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PelroNia.Rockcrash.Data
{
    public class Grid : WorldObject
    {
        private readonly Cell[] cells;

        public Size Size { get; }
        public Cell this[Coordinate coordinate] => GetCell(coordinate);
        public IEnumerable<Cell> Cells => cells;
        public GridInfo Info { get; } = new GridInfo();

        public Grid(Size size)
            : base("World")
        {
            Size = size;
            // One slot per cell, e.g. a 3 by 2 grid holds 6.
            cells = new Cell[size.Width * size.Height];
            foreach (Coordinate c in GetAllCoordinates())
            {
                Cell cell = new Cell(c, CellType.Grass);
                cells[GetIndex(c)] = cell;
                cell.SetParent(this, keepWorldPosition: false);
                // keepWorldPosition is false above, so the local position is set here, after
                // parenting.
                cell.Transform.localPosition = Info.GridCoordinateToSpriteCenter(c);
            }
        }

        public bool InBounds(Coordinate c) => c.X >= 0
            && c.X < Size.Width
            && c.Y >= 0
            && c.Y < Size.Height;

        /// <summary>
        /// Column-major: in a grid of height 4, (2, 1) maps to 2 * 4 + 1 = 9.
        /// </summary>
        private int GetIndex(int x, int y) => (x * Size.Height) + y;
        private int GetIndex(Coordinate c) => GetIndex(c.X, c.Y);

        private Cell GetCell(Coordinate coordinate)
        {
            // Needed because the flat index alone can alias: on height 4, (0, 4) would give index
            // 4 and silently return cell (1, 0).
            if (!InBounds(coordinate))
                throw new ArgumentOutOfRangeException();
            return cells[GetIndex(coordinate)];
        }

        private IEnumerable<Coordinate> GetAllCoordinates()
        {
            Coordinate maxCoordinate = new Coordinate(Size.Width - 1, Size.Height - 1);
            return Coordinate.GetRange(Coordinate.Zero, maxCoordinate);
        }
    }
}
