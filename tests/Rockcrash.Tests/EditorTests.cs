/*
 * Drives the level editor as a player would: F9 from the splash opens it on a 16 by 16 board of
 * grass, panel buttons choose a tool, and Paint presses, drags and releases a mouse button over
 * screen points. Results are read back through Game.Board, the input fields and the files in the
 * persistent data folder.
 */
using System.IO;
using System.Linq;
using PelroNia.Rockcrash.Data;
using UnityEngine;
using Xunit;

namespace Rockcrash.Tests
{
    public class EditorTests
    {
        private const string Editor = "EditorView/";

        /// <summary>The screen centre is grid cell (8,8) of a new level; a cell is about 29 pixels.</summary>
        private static void Paint(int button, params (float x, float y)[] points)
        {
            Game.Host.MouseDown(button, points[0].x, points[0].y);
            foreach (var (x, y) in points.Skip(1)) Game.Host.MouseMove(x, y);
            Game.Host.MouseUp(button);
        }

        private static void OpenEditor()
        {
            Game.Restart();
            Game.Host.Press(KeyCode.F9);
        }

        [Fact]
        public void CellToolsPaintUnderThePointerAndTheRightButtonPaintsGrass()
        {
            OpenEditor();
            Assert.Equal(16, Game.Board().Length);
            Assert.All(Game.Board(), row => Assert.Equal(new string('.', 16), row));

            Game.Click(Editor + "CellTypesPanel/WallButton", 0.1f);
            // With 29-pixel cells, x 480 and 500 fall in column 8 and 520 in column 9, while
            // (520,290) lands in row 7, so three cells become wall.
            Paint(0, (480, 270), (500, 270), (520, 270), (520, 290));
            Assert.Equal("........##......", Game.Board()[8]);
            Assert.Equal(".........#......", Game.Board()[7]);

            // With the wall tool still chosen, the right button puts grass back at (8,8) and
            // leaves the wall in column 9.
            Paint(1, (480, 270));
            Assert.Equal(".........#......", Game.Board()[8]);
        }

        [Fact]
        public void ActorToolsPlaceOnAnEmptiedCellAndTheRightButtonRemoves()
        {
            OpenEditor();
            Game.Click(Editor + "GizmoTypesPanel/BoulderButton", 0.1f);
            // Placing an actor turns the grass under it into an empty cell, so removing the
            // boulder leaves ' ' rather than '.'.
            Paint(0, (480, 270));
            Assert.Equal("........O.......", Game.Board()[8]);

            Paint(1, (480, 270));
            Assert.Equal("........ .......", Game.Board()[8]);
        }

        [Fact]
        public void SizeButtonsMoveTheCellsAndActorsAndBordersAreAddedOrCleared()
        {
            OpenEditor();
            Game.Click(Editor + "GizmoTypesPanel/GemButton", 0.1f);
            Paint(0, (480, 270));

            // Growing the left edge and shrinking the right shift the gem from column 8 to 9;
            // shrinking the top and growing the bottom move it from row 8 to row 7; the board
            // stays 16 rows high.
            Game.Click(Editor + "Size/Left/IncreaseButton", 0.1f);
            Game.Click(Editor + "Size/Top/DecreaseButton", 0.1f);
            Game.Click(Editor + "Size/Bottom/IncreaseButton", 0.1f);
            Game.Click(Editor + "Size/Right/DecreaseButton", 0.1f);
            Assert.Equal(16, Game.Board().Length);
            Assert.Equal(".........*......", Game.Board()[7]);

            // Borders turn the outer ring into walls and keep the gem inside; clearing them turns
            // the ring back into grass.
            Game.Click(Editor + "Size/AddBordersButton", 0.1f);
            Assert.Equal(new string('#', 16), Game.Board()[0]);
            Assert.Equal("#........*.....#", Game.Board()[7]);
            Game.Click(Editor + "Size/ClearBordersButton", 0.1f);
            Assert.Equal(new string('.', 16), Game.Board()[15]);
        }

        [Fact]
        public void FieldsEditTheLevelAndSaveAndLoadGoThroughTheDataFolder()
        {
            OpenEditor();
            Game.Click(Editor + "CellTypesPanel/IceButton", 0.1f);
            Paint(0, (480, 270));
            Game.Host.Set(Editor + "Settings/LevelName", "Frozen");
            // Text that is not a number is rejected and the field shows 0.
            Game.Host.Set(Editor + "Settings/GemsRequired", "many");
            Assert.Equal("0", Game.Host.Find(Editor + "Settings/GemsRequired").GetComponent<UnityEngine.UI.InputField>().text);
            Game.Host.Set(Editor + "Settings/TimeAllowed", "45");
            Game.Host.Set(Editor + "Objectives/Objective1/ObjectiveType", "MaxTimeTaken");
            Game.Host.Set(Editor + "Objectives/Objective1/ObjectiveTarget", "20");
            // Editing the editor's objective leaves the configured objective of Easy level 1
            // unchanged.
            Assert.Equal("Collect 1 gems", GameData.Configuration.GetLevelData("Easy", "Level 1").Objectives[0].ObjectiveText);

            Game.Click(Editor + "Menu/SaveButton", 0.1f);
            // An unnamed level suggests a file ending in unknown.json; the test renames it so the
            // file lands in the data folder as frozen.json.
            Assert.EndsWith("unknown.json", Game.Host.Find(Editor + "SaveDialog/FileName").GetComponent<UnityEngine.UI.InputField>().text);
            Game.Host.Set(Editor + "SaveDialog/FileName", "frozen.json");
            Game.Click(Editor + "SaveDialog/SaveButton", 0.1f);
            var file = Path.Combine(Application.persistentDataPath, "frozen.json");
            var saved = File.ReadAllText(file);
            Assert.Contains("\"LevelName\": \"Frozen\"", saved);
            Assert.Contains("\"TimeAllowed\": 45.0", saved);
            Assert.Contains("\"Type\": 4", saved);

            Game.Click(Editor + "Menu/NewButton", 0.1f);
            Assert.Equal(new string('.', 16), Game.Board()[8]);
            // These objective values differ from the saved ones, so the asserts after loading show
            // the file's values came back.
            Game.Host.Set(Editor + "Objectives/Objective1/ObjectiveType", "CompleteLevel");
            Game.Host.Set(Editor + "Objectives/Objective1/ObjectiveTarget", "0");
            Game.Click(Editor + "Menu/LoadButton", 0.1f);
            // The load dialog names each file button by the file's full path followed by "
            // Button".
            Game.Click($"{Editor}LoadDialog/LoadButtonBar(Clone)/{file} Button", 0.1f);
            Assert.Equal("........i.......", Game.Board()[8]);
            Assert.Equal("20", Game.Host.Find(Editor + "Objectives/Objective1/ObjectiveTarget").GetComponent<UnityEngine.UI.InputField>().text);
            Assert.Equal("Frozen", Game.Host.Find(Editor + "Settings/LevelName").GetComponent<UnityEngine.UI.InputField>().text);
            Assert.False(Game.Shown(Editor + "LoadDialog"));
        }

        [Fact]
        public void TestPlaysALevelWithOnePlayerAndANameF9ReturnsToTheEditorAndAWinIsSaved()
        {
            OpenEditor();
            // Testing is refused while the level has no player and again while it has no name; the
            // editor stays shown both times.
            Game.Click(Editor + "Menu/TestButton", 0.1f);
            Assert.True(Game.Shown("EditorView"));

            Game.Click(Editor + "GizmoTypesPanel/PlayerButton", 0.1f);
            Paint(0, (480, 270));
            Game.Click(Editor + "Menu/TestButton", 0.1f);
            Assert.True(Game.Shown("EditorView"));

            Game.Host.Set(Editor + "Settings/LevelName", "Mine");
            Game.Click(Editor + "Menu/TestButton", 0.1f);
            Assert.True(Game.Shown("GameplayView"));
            // One step east digs the grass, so column 8 becomes empty and the player stands in
            // column 9.
            Game.Keys("D");
            Assert.Equal("........ @......", Game.Board()[8]);

            Game.Keys("F9");
            Assert.True(Game.Shown("EditorView"));
            // Back in the editor the player is at its painted cell again, so the test run did not
            // change the edited level.
            Assert.Equal("........@.......", Game.Board()[8]);

            Game.Click(Editor + "CellTypesPanel/DoorClosedButton", 0.1f);
            // 548 pixels is about two cells right of the centre, so the closed door goes in column
            // 10, two steps from the player.
            Paint(0, (548, 270));
            Game.Host.Set(Editor + "Objectives/Objective1/ObjectiveType", "MaxStepsTaken");
            Game.Host.Set(Editor + "Objectives/Objective1/ObjectiveTarget", "2");
            Game.Click(Editor + "Menu/TestButton", 0.1f);
            Game.Keys("D");
            Game.Click("GameplayView/PauseButton");
            Assert.Equal("Complete the level in no more than 2 steps", Game.Text("MultiView/Panel/Objectives/Objective1/Description"));
            Game.Click("MultiView/Panel/ResumeNextButton");
            // One step came before the pause; the second reaches the door within the two-step
            // objective, and the win is stored under world Editor and level Mine with that
            // objective met.
            Game.Keys("D _");
            Assert.True(Game.Shown("WorldCompleteView"));
            Assert.Contains(new ObjectiveData { Type = ObjectiveType.MaxStepsTaken, Target = 2 }, GameData.GetLevelProgress("Editor", "Mine").MetObjectives);
        }

        [Fact]
        public void TheCameraPansWithKeysRecentresAndFollowsAMiddleDrag()
        {
            OpenEditor();
            var camera = Camera.main.transform;
            var centre = camera.position;

            // Holding D for one second moves the camera 5 units right, checked to one decimal
            // place.
            Input.SetKey(KeyCode.D, true);
            Game.Host.Run(1f);
            Input.SetKey(KeyCode.D, false);
            Assert.Equal(centre.x + 5f, camera.position.x, 1);

            Game.Host.Press(KeyCode.R);
            Assert.Equal(centre, camera.position);

            // Dragging 60 pixels right with the middle button moves the camera 1 unit left,
            // against the pointer.
            Paint(2, (480, 270), (540, 270));
            Assert.Equal(centre.x - 1f, camera.position.x, 2);

            // Once text has been set in the name field, holding W must leave the camera's height
            // unchanged.
            Game.Host.Set(Editor + "Settings/LevelName", "Typing");
            Input.SetKey(KeyCode.W, true);
            Game.Host.Run(0.5f);
            Input.SetKey(KeyCode.W, false);
            Assert.Equal(centre.y, camera.position.y, 3);
        }
    }
}
