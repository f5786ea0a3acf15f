/*
 * Runs the level editor. It owns the grid being edited, a camera controller for that grid and the
 * level's metadata, and it turns mouse input into calls on the active paint tool. Tool buttons in
 * the view swap in a paint tool whose two actions map to the primary and secondary mouse buttons.
 * Setting LevelData raises PropertyChanged so the view refills its fields. Testing writes the grid
 * into LevelData and switches to gameplay, but only when there is exactly one player and the level
 * has a name.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using PelroNia.Chemystery.Prototyping.V1;
using PelroNia.Chemystery.Serialization;
using PelroNia.Chemystery.Test;
using PelroNia.Common.Data.Grid;
using PelroNia.Rockcrash.Data;
using PelroNia.Rockcrash.Data.Actors;
using PelroNia.Rockcrash.Prototype;
using PelroNia.Rockcrash.Serialization;
using PelroNia.Rockcrash.Views.Gameplay;
using PelroNia.Rockcrash.Views.Splash;
using UnityEngine;

namespace PelroNia.Rockcrash.Views.Editor
{
    public class EditorState : SingleViewState<EditorView>, ISaveLoadViewModel, INotifyPropertyChanged
    {
        private Grid                       grid;
        private CameraController           cameraController;
        /// <summary>
        /// Both actions start null, so painting does nothing until a cell or gizmo tool is chosen,
        /// because PaintTool skips a null action.
        /// </summary>
        private IPaintTool                 paintTool = new PaintTool(null, null);
        /// <summary>
        /// painting, paintButton and lastCoordinate track a drag: the button that started it and
        /// the cell last painted, so a held button paints each cell only once as the mouse crosses
        /// it.
        /// </summary>
        private bool                       painting;
        private int                        paintButton;
        private Coordinate                 lastCoordinate;
        private LevelData                  levelData;
        public  event PropertyChangedEventHandler PropertyChanged;
        public  string                     FileName { get; set; }
        
        public LevelData LevelData
        {
            get => levelData;
            set
            {
                levelData = value;
                RaisePropertyChanged();
            }
        }
        
        public string    Filter      { get; } = "*.json";
        /// <summary>
        /// Save and Load combine file names with this folder; Path.Combine returns the second part
        /// unchanged when it is rooted, so the full paths sent by the load dialog also resolve.
        /// </summary>
        public string    CurrentPath { get; } = Application.persistentDataPath;

        public EditorState()
        {
            NewLevel();
        }
        
        /// <summary>
        /// Rebuilds the grid from the given level's data string and falls back to a default file
        /// name.
        /// </summary>
        public EditorState(LevelData levelData)
        {
            LevelData = levelData;
            Grid grid = GridSerializer.FromDataString(levelData.Data);
            SetWorld(grid);
            FileName = Path.Combine(Application.persistentDataPath, "unknown.json");
        }

        public override void Update()
        {
            // The camera is updated first because painting maps the mouse position through that
            // camera.
            cameraController.Update();
            UpdatePainting();
            if (Input.GetKeyDown(KeyBindings.EditorMode))
            {
                TestLevel();
            }
        }

        public override void Exit()
        {
            base.Exit();
            // Exit destroys the current grid here, because SetWorld only destroys a grid when it
            // replaces it.
            grid.Destroy();
        }
        
        /// <summary>
        /// Grows or shrinks one side by delta cells. Each old cell's type is copied to its shifted
        /// coordinate, and cells that fall outside the new size are skipped. Example: a 16×16 grid
        /// with Left and +1 becomes 17×16 and every cell moves right by one, so column 0 keeps the
        /// new grid's default type; Left and −1 shifts by −1 and drops the old column 0.
        /// </summary>
        public void ChangeSize(Side side, int delta)
        {
            Size deltaSize = GetSizeDelta(side, delta);
            Coordinate offset = GetCoordinateOffset(side, delta);
            Size newSize = new Size(grid.Size.Width + deltaSize.Width, grid.Size.Height + deltaSize.Height);
            
            Grid newGrid = new Grid(newSize);
            foreach (Cell cell in grid.Cells)
            {
                Coordinate c = cell.Coordinate + offset;
                if (!newGrid.InBounds(c))
                    continue;
                
                Cell newCell = newGrid[c];
                newCell.Type = cell.Type;
                // An actor is moved into the new cell with Place and then unlinked from the old
                // cell before SetWorld destroys the old grid.
                if (ReferenceEquals(cell.Actor, null) == false)
                {
                    cell.Actor.Place(null, newCell);
                    cell.Actor = null;
                }
            }
            
            SetWorld(newGrid);
        }

        public void NewLevel()
        {
            LevelData = new LevelData
            {
                WorldName   = "Editor",
                TimeAllowed = 60f
            };
            
            Grid newWorld = new Grid(new Size(16, 16));
            SetWorld(newWorld);
            
            FileName = Path.Combine(Application.persistentDataPath, "unknown.json");
            RaisePropertyChanged(nameof(LevelData));
        }

        public void AddBorders()
        {
            SetBorderCellType(CellType.Wall);
        }

        public void ClearBorders()
        {
            SetBorderCellType(CellType.Grass);
        }

        /// <summary>
        /// Sets the outer ring of cells. On a 16×16 grid these are rows 0 and 15 and columns 0 and
        /// 15, and each corner is written twice.
        /// </summary>
        private void SetBorderCellType(CellType cellType)
        {
            for (int x = 0; x < grid.Size.Width; x++)
            {
                Coordinate topCoordinate    = new Coordinate(x, 0);
                Coordinate bottomCoordinate = new Coordinate(x, grid.Size.Height - 1);
                grid[topCoordinate   ].Type = cellType;
                grid[bottomCoordinate].Type = cellType;
            }
            
            for (int y = 0; y < grid.Size.Height; y++)
            {
                Coordinate leftCoordinate  = new Coordinate( 0            , y);
                Coordinate rightCoordinate = new Coordinate(grid.Size.Width - 1, y);
                grid[leftCoordinate ].Type = cellType;
                grid[rightCoordinate].Type = cellType;
            }
        }

        /// <summary>
        /// When idle, buttons 0 and 1 are checked in that order and the first one pressed starts a
        /// drag and paints at once. During a drag, releasing that same button ends it; otherwise a
        /// paint happens only when the mouse reaches a new coordinate. Pressing the other button
        /// during a drag is ignored.
        /// </summary>
        private void UpdatePainting()
        {
            if (!painting)
            {
                for (int i = 0; i < 2; i++)
                {
                    if (SpecialInput.IsButtonDown(i))
                    {
                        painting = true;
                        paintButton = i;
                        Paint(GetCoordinate());
                        break;
                    }
                }
            }
            else
            {
                if (SpecialInput.IsButtonUp(paintButton))
                {
                    painting = false;
                    return;
                }
                
                Coordinate coordinate = GetCoordinate();
                if (coordinate.Equals(lastCoordinate))
                    return;
                
                Paint(coordinate);
            }
        }

        private void Paint(Coordinate coordinate)
        {
            // The coordinate is recorded before the bounds check, so a mouse resting outside the
            // grid is also skipped on later frames.
            lastCoordinate = coordinate;
            if (!grid.InBounds(lastCoordinate))
                return;
            
            paintTool.Paint(paintButton, lastCoordinate);
        }
        
        protected override void BindViewModel(EditorView view)
        {
            view.ViewModel = this;
        }

        /// <summary>
        /// Every grid swap passes through here: the previous grid, if any, is destroyed, and a new
        /// camera controller is built for the new grid.
        /// </summary>
        private void SetWorld(Grid value)
        {
            if (!ReferenceEquals(grid, null))
            {
                grid.Destroy();
            }
            
            grid  = value;
            grid.Name = "EditorWorld";
            
            cameraController = new CameraController(value);
        }

        /// <summary>
        /// Primary paints the chosen cell type, and secondary resets the cell to grass.
        /// </summary>
        public void ActivateCellTool(CellInfo cellInfo)
        {
            paintTool = new PaintTool(
                c => SetCellType(c, cellInfo.Type),
                c => SetCellType(c, CellType.Grass)
                );
        }

        /// <summary>
        /// Primary places the gizmo's actor, replacing any actor already there, and secondary
        /// removes the actor.
        /// </summary>
        public void ActivateGizmoTool(ActorInfo gizmoInfo)
        {
            paintTool = new PaintTool(
                c => CreateActor(c, gizmoInfo),
                DestroyActor
                );
        }

        public void Save(string fileName)
        {
            FileName = fileName;
            // The grid is written into LevelData before saving, so the file holds the current
            // layout.
            LevelData.Data = GridSerializer.ToDataString(grid);
            string path = Path.Combine(CurrentPath, FileName);
            Json.SaveJsonPersistentData(path, LevelData);
        }

        public void Load(string fileName)
        {
            FileName = fileName;
            string path  = Path.Combine(CurrentPath, FileName);
            // Going through the property setter raises PropertyChanged, which makes the view
            // refill its inputs for the loaded level.
            LevelData      = Json.LoadJsonPersistentData<LevelData>(path);
            Grid      grid  = GridSerializer.FromDataString(LevelData.Data);
            SetWorld(grid);
        }

        public void TestLevel()
        {
            // With zero players or more than one, or with an empty level name, the method returns
            // without any message.
            int playerCount = grid.Cells.Where(c => c.Actor is Player).Count();
            if (playerCount != 1)
                return;

            if (string.IsNullOrEmpty(levelData.LevelName))
                return;

            LevelData.Data = GridSerializer.ToDataString(grid);
            ChangeState(new GameplayState(LevelData, 0, false));
        }
        
        /// <summary>
        /// Any cell type other than Empty removes the actor on that cell, so actors remain only on
        /// Empty cells.
        /// </summary>
        private void SetCellType(Coordinate coordinate, CellType cellType)
        {
            Cell cell = grid[coordinate];
            cell.Type = cellType;
            if (cell.Type != CellType.Empty)
            {
                DestroyActor(coordinate);
            }
        }
        
        /// <summary>
        /// Removes any existing actor and forces the cell to Empty before creating the new one,
        /// which keeps actors on Empty cells.
        /// </summary>
        private void CreateActor(Coordinate coordinate, ActorInfo actorInfo)
        {
            DestroyActor(coordinate);
            Cell cell = grid[coordinate];
            if (cell.Type != CellType.Empty)
            {
                cell.Type = CellType.Empty;
            }
            ActorFactory.CreateAt(actorInfo.Type, null, cell);
        }

        private void DestroyActor(Coordinate coordinate)
        {
            Cell cell = grid[coordinate];
            if (cell.Actor != null)
            {
                cell.Actor.Destroy();
                cell.Actor = null;
            }
        }

        private Coordinate GetCoordinate()
        {
            // Maps the mouse position through the camera into world space and then into a grid
            // coordinate; the result may lie outside the grid, and Paint checks for that.
            Vector3 worldPosition = cameraController.Camera.ScreenToWorldPoint(SpecialInput.MousePosition);
            return grid.Info.WorldPointToGridCoordinate(worldPosition);
        }

        private void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Button 0 selects the primary action and any other button selects the secondary one; a
        /// null action is ignored.
        /// </summary>
        public class PaintTool : IPaintTool
        {
            public void Paint(int button, Coordinate coordinate)
            {
                Action<Coordinate> paintMethod = button == 0 ? paintPrimary : paintSecondary;
                paintMethod?.Invoke(coordinate);
            }
 
            private readonly Action<Coordinate> paintPrimary;
            private readonly Action<Coordinate> paintSecondary;
            
            public PaintTool(Action<Coordinate> paintPrimary, Action<Coordinate> paintSecondary)
            {
                this.paintPrimary   = paintPrimary;
                this.paintSecondary = paintSecondary;
            }
        }
        
        public interface IPaintTool
        {
            void Paint(int button, Coordinate coordinate);
        }
        
        /// <summary>
        /// Left and Right change the width by d, and Top and Bottom change the height by d; any
        /// other value throws.
        /// </summary>
        internal static Size GetSizeDelta(Side s, int d)
        {
            switch (s)
            {
                case Side.Left: case Side.Right:
                    return new Size(d, 0);
                case Side.Top: case Side.Bottom:
                    return new Size(0, d);
                default:
                    throw new ArgumentException();
            }
        }
        
        /// <summary>
        /// Growing at the left or the top must shift existing cells so the new cells go in at index
        /// 0. For example, Top with +2 moves every cell down two rows, leaving rows 0 and 1 new,
        /// since y = 0 is the top row here. Right and Bottom add or remove cells at the far end, so
        /// no shift is needed.
        /// </summary>
        internal static Coordinate GetCoordinateOffset(Side s, int d)
        {
            switch (s)
            {
                case Side.Left:
                    return new Coordinate(d, 0);
                case Side.Right:
                    return Coordinate.Zero;
                case Side.Top:
                    return new Coordinate(0, d);
                case Side.Bottom:
                    return Coordinate.Zero;
                default:
                    throw new ArgumentException();
            }
        }
    }
}
