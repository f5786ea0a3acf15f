/*
 * Converts a Grid to and from a JSON string holding its size and, for each cell, the cell type and
 * the type of any actor on it. Loading builds a fresh Grid and recreates actors through
 * ActorFactory.
 */
using System.Linq;
using Newtonsoft.Json;
using PelroNia.Common.Data.Grid;
using PelroNia.Rockcrash.Data;
using PelroNia.Rockcrash.Data.Actors;

namespace PelroNia.Rockcrash.Serialization
{
    public class GridSerializer
    {
        public class WorldData
        {
            public Size Size { get; set; }
            public CellData[] CellData { get; set; }
        }

        public class CellData
        {
            /// <summary>
            /// Single-letter JSON keys keep the per-cell entries short, and renaming them breaks
            /// strings already saved.
            /// </summary>
            [JsonProperty("T")]
            public CellType CellType { get; set; }
            [JsonProperty("G")]
            public ActorType GizmoType { get; set; }
        }

        public static string ToDataString(Data.Grid world)
        {
            WorldData worldData = new WorldData
            {
                Size = world.Size,
                CellData = world.Cells.Select(GetCellData).ToArray()
            };
            return JsonConvert.SerializeObject(worldData);
        }

        public static Data.Grid FromDataString(string data)
        {
            WorldData worldData = JsonConvert.DeserializeObject<WorldData>(data);
            Data.Grid world = new Data.Grid(worldData.Size);
            int i = 0;
            // Cells are read with x outer and y inner, so CellData must be in that same order and
            // hold at least Width × Height entries, otherwise the index runs past the array.
            for (int x = 0; x < world.Size.Width; x++)
            {
                for (int y = 0; y < world.Size.Height; y++)
                {
                    CellData cellData = worldData.CellData[i++];   
                    Coordinate coordinate = new Coordinate(x, y);
                    Cell cell = world[coordinate];
                    
                    cell.Type = cellData.CellType;
                    if (cellData.GizmoType != ActorType.None)
                    {
                        ActorFactory.CreateAt(cellData.GizmoType, null, cell);
                    }
                }
            }
            
            return world;
        }

        private static CellData GetCellData(Cell cell)
        {
            return new CellData()
            {
                CellType = cell.Type,
                GizmoType = cell.Actor != null ? cell.Actor.Type : ActorType.None
            };
        }
    }
}
