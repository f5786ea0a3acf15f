/*
 * Models one grid square: a fixed coordinate, a terrain type whose sprite name is copied from the
 * static cell table whenever the type is set, and an optional actor that is parented under the
 * cell when assigned.
 */
using PelroNia.Common.Data.Grid;
using PelroNia.Common.Data.Objects;
using PelroNia.Rockcrash.Data.Actors;
using System;
using UnityEngine;

namespace PelroNia.Rockcrash.Data
{
    public class Cell : SpriteObject
    {
        private CellType cellType;
        private Actor actor;

        public Coordinate Coordinate { get; }

        public CellType Type
        {
            get => cellType;
            set { SetCellType(value); }
        }

        public CellInfo Info => GameData.Static.CellInfoByType[Type];
        public Actor Actor
        {
            get => actor;
            set => SetActor(value);
        }

        public Cell(Coordinate coordinate, CellType cellType)
            : base($"Cell: {coordinate}")
        {
            Coordinate = coordinate;
            Type = cellType;
        }

        private void SetCellType(CellType value)
        {
            cellType = value;
            SpriteName = GameData.Static.CellInfoByType[cellType].SpriteName;
        }

        private void SetActor(Actor value)
        {
            this.actor = value;
            // A null actor skips the parenting call, so clearing the slot leaves the previous
            // actor's parent as it was.
            this.actor?.SetParent(this, true);
        }
    }
}
