/*
 * Builds three enum-keyed lookup tables (cell, actor and objective info) and picks a store page
 * URL for the runtime platform, all inside the constructor. Each Add helper writes one entry by
 * key, and the tables are then exposed through read-only properties. Cell reads CellInfoByType
 * both for its Info property and to choose its sprite whenever its type is set.
 */
using PelroNia.Common.Data.Grid;
using PelroNia.Rockcrash.Data.Actors;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PelroNia.Rockcrash.Data
{
    /// <summary>
    /// Lookup tables built once per construction. Cells and objectives index them directly, so each
    /// enum value in use needs an entry.
    /// </summary>
    public class StaticData
    {
        /// <summary>
        /// Entries are added only by the setup methods the constructor calls. A lookup for a type
        /// that has no entry throws, and Cell's type setter depends on this table.
        /// </summary>
        private readonly Dictionary<CellType, CellInfo> cellInfoByType = new Dictionary<CellType, CellInfo>();
        /// <summary>
        /// Despite the gizmo name, this is keyed by ActorType and holds the player, pushables, keys
        /// and enemies alike.
        /// </summary>
        private readonly Dictionary<ActorType, ActorInfo> gizmoInfoByType = new Dictionary<ActorType, ActorInfo>();
        private readonly Dictionary<ObjectiveType, ObjectiveInfo> objectiveInfoByType = new Dictionary<ObjectiveType, ObjectiveInfo>();
        /// <summary>
        /// Used on platforms other than Android and iOS.
        /// </summary>
        public string StorePageUrl { get; private set; } = "https://www.pelronia.example";

        /// <summary>
        /// Each property returns the private dictionary itself, typed as read-only, so it shows the
        /// same entries rather than a snapshot.
        /// </summary>
        public IReadOnlyDictionary<CellType, CellInfo> CellInfoByType => cellInfoByType;
        public IReadOnlyDictionary<ActorType, ActorInfo> GizmoInfoByType => gizmoInfoByType;
        public IReadOnlyDictionary<ObjectiveType, ObjectiveInfo> ObjectiveInfoByType => objectiveInfoByType;

        /// <summary>
        /// The store URL comes first. The three tables do not read one another, so their setup
        /// order does not change the result.
        /// </summary>
        public StaticData()
        {
            SetUpStorePageUrl();
            SetUpCellInfo();
            SetUpGizmoInfo();
            SetUpObjectiveInfo();
        }

        private void SetUpStorePageUrl()
        {
            // Application.platform is the runtime platform, so the editor keeps the default URL.
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    StorePageUrl = "market://details?id=<ANDROID_PACKAGE_NAME>";
                    break;
                case RuntimePlatform.IPhonePlayer:
                    StorePageUrl = "itms-apps://itunes.apple.com/app/id<APP_STORE_ID>";
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// A later entry for the same type replaces the earlier one, because the Add helpers assign
        /// by key.
        /// </summary>
        private void SetUpCellInfo()
        {
            // Basic cells
            AddCellInfo(new CellInfo(CellType.Grass, @"World/Cell/Grass") { IsWalkable = true, IsDestroyable = true, });
            // Wall passes only the constructor arguments, so every flag keeps CellInfo's default.
            AddCellInfo(new CellInfo(CellType.Wall, @"World/Cell/Wall"));
            // Empty is the only basic cell that is open and pathable.
            AddCellInfo(new CellInfo(CellType.Empty, @"World/Cell/Empty") { IsWalkable = true , IsOpen = true, IsPathable = true});

            // Doors
            AddCellInfo(new CellInfo(CellType.DoorClosed, @"World/Cell/Door Closed"));
            // Only the open door is walkable. Switching a cell between these two types through
            // Cell.Type also swaps its sprite.
            AddCellInfo(new CellInfo(CellType.DoorOpen, @"World/Cell/Door Open") { IsWalkable = true });

            // Key doors
            AddCellInfo(new CellInfo(CellType.BlueKeyDoor, @"World/Cell/BlueKeyDoor") { IsWalkable = true });
            // All three key doors carry the same flags. This table does not tie a door to its key
            // colour; only the enum value and sprite differ.
            AddCellInfo(new CellInfo(CellType.RedKeyDoor, @"World/Cell/RedKeyDoor") { IsWalkable = true });
            AddCellInfo(new CellInfo(CellType.GreenKeyDoor, @"World/Cell/GreenKeyDoor") { IsWalkable = true });

            // Destroyable
            AddCellInfo(new CellInfo(CellType.CrackedWall, @"World/Cell/CrackedWall") { IsDestroyable = true });

            // Cell types by theme
            AddCellInfo(new CellInfo(CellType.Ice, @"World/Cell/Ice") { IsWalkable = true, IsOpen = true });
            // Lava and Water have identical flags here, so any difference in how they behave must
            // come from elsewhere than this table.
            AddCellInfo(new CellInfo(CellType.Lava, @"World/Cell/Lava") { IsWalkable = true, IsDrop = true, IsOpen = true });
            AddCellInfo(new CellInfo(CellType.Water, @"World/Cell/Water") { IsWalkable = true, IsDrop = true, IsOpen = true});
            // Unlike Water, WaterStone is not a drop and is pathable.
            AddCellInfo(new CellInfo(CellType.WaterStone, @"World/Cell/WaterStone") { IsOpen = true, IsWalkable = true, IsPathable = true});
        }

        private void SetUpGizmoInfo()
        {
            // Player character
            AddGizmoInfo(new ActorInfo(ActorType.Player, @"World/Gizmo/Dude"));

            // Pushables
            AddGizmoInfo(new ActorInfo(ActorType.Boulder, @"World/Gizmo/Boulder") { CrushesCreatures = true });

            // Boulder and Gem are the only actors that set CrushesCreatures. Every other actor
            // keeps the default.
            AddGizmoInfo(new ActorInfo(ActorType.Gem, @"World/Gizmo/Gem") { CrushesCreatures = true});
            AddGizmoInfo(new ActorInfo(ActorType.Hugger, @"World/Gizmo/Hugger"));
            AddGizmoInfo(new ActorInfo(ActorType.Marcher, @"World/Gizmo/Marcher"));
            AddGizmoInfo(new ActorInfo(ActorType.BlueKey, @"World/Gizmo/BlueKey"));
            AddGizmoInfo(new ActorInfo(ActorType.RedKey, @"World/Gizmo/RedKey"));
            AddGizmoInfo(new ActorInfo(ActorType.GreenKey, @"World/Gizmo/GreenKey"));
            AddGizmoInfo(new ActorInfo(ActorType.Bomb, @"World/Gizmo/Bomb"));

            // Enemies
            AddGizmoInfo(new ActorInfo(ActorType.Squidy, @"World/Gizmo/Squidy"));
            AddGizmoInfo(new ActorInfo(ActorType.Spider, @"World/Gizmo/Spider"));
        }

        private void SetUpObjectiveInfo()
        {
            // CompleteLevel has no {0}, so formatting it with a value leaves the text unchanged;
            // string.Format ignores extra arguments.
            AddObjectiveInfo(ObjectiveType.CompleteLevel, "Complete the level");
            AddObjectiveInfo(ObjectiveType.MinGemsCollected, "Collect {0} gems");
            AddObjectiveInfo(ObjectiveType.MinMonstersKilled, "Kill {0} monsters");
            // The Min and Max prefixes on these objective types mark whether the count is a floor
            // or a ceiling. For example, a value of 3 formats this entry as "Kill no more than 3
            // monsters".
            AddObjectiveInfo(ObjectiveType.MaxMonstersKilled, "Kill no more than {0} monsters");
            // {0} is the value of Target.
            AddObjectiveInfo(ObjectiveType.MaxTimeTaken, "Complete the level in less than {0} seconds");
            AddObjectiveInfo(ObjectiveType.MaxBouldersMoved, "Move no more than {0} boulders");
            AddObjectiveInfo(ObjectiveType.MaxStepsTaken, "Complete the level in no more than {0} steps");
        }

        private void AddCellInfo(CellInfo cellInfo)
        {
            cellInfoByType[cellInfo.Type] = cellInfo;
        }

        private void AddGizmoInfo(ActorInfo gizmoInfo)
        {
            gizmoInfoByType[gizmoInfo.Type] = gizmoInfo;
        }
        private void AddObjectiveInfo(ObjectiveType type, string formatString)
        {
            // Unlike the cell and actor helpers, which receive a finished info object, this one
            // builds the ObjectiveInfo itself from the type and format string.
            objectiveInfoByType[type] = new ObjectiveInfo(type, formatString);
        }
    }
}
