/*
 * Builds the editor screen: level settings inputs, three objective rows, tool buttons generated
 * from the static cell and gizmo tables, the menu, the resize buttons and the shared save and load
 * dialogs. Control events write directly into the state's LevelData or call its commands. When the
 * state reports a new LevelData, all inputs are refilled. The dialogs see the state only through
 * ISaveLoadViewModel and call its Save or Load with a file name.
 */
using System.Linq;
using PelroNia.Common.UI;
using PelroNia.Common.Util;
using PelroNia.Rockcrash.Data;
using PelroNia.Rockcrash.Prototype;
using UnityEngine;

namespace PelroNia.Rockcrash.Views.Editor
{
    public class EditorView : UnityView<EditorState>
    {
        /// <summary>
        /// BindLevelData reads Objectives up to this count, so LevelData needs at least this many
        /// objectives.
        /// </summary>
        private const    int                  ObjectiveCount = 3;
        private readonly UnityTextInput       levelName;
        private readonly UnityTextInput       gemsRequired;
        private readonly UnityTextInput       timeAllowed;
        private readonly UnityDropDown[]      objectiveType;
        private readonly UnityTextInput[]     objectiveTarget;
        
        public EditorView()
            : base("UI/Views/EditorView")
        {
            levelName       = GetControl<UnityTextInput>("Settings/LevelName");
            gemsRequired    = GetControl<UnityTextInput>("Settings/GemsRequired");
            timeAllowed     = GetControl<UnityTextInput>("Settings/TimeAllowed");
            objectiveType   = new UnityDropDown[ObjectiveCount];
            objectiveTarget = new UnityTextInput[ObjectiveCount];
            for (int i = 0; i < ObjectiveCount; i++)
            {
                objectiveType[i] = GetControl<UnityDropDown>($"Objectives/Objective{i+1}/ObjectiveType");
                // Each dropdown lists the ObjectiveType names, and UpdateObjective parses them
                // back with ToEnum.
                objectiveType[i].Values = EnumExtensions.GetValues<ObjectiveType>().Select(ot => ot.ToString());
                objectiveTarget[i] = GetControl<UnityTextInput>($"Objectives/Objective{i+1}/ObjectiveTarget");
            }
            
            SetUpCellTypeButtons();
            SetUpGizmoTypeButtons();
            SetUpMenu();
            SetUpSize();
            SetUpSettings();
            SetUpObjectives();
        }

        protected override void BindData()
        {
            // The handler refreshes the inputs only when LevelData itself is replaced, for example
            // by New or Load.
            ViewModel.PropertyChanged += HandlePropertyChanged;
            BindLevelData();
        }

        private void HandlePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(EditorState.LevelData))
            {
                BindLevelData();
            }
        }

        private void BindLevelData()
        {
            levelName.Text    = ViewModel.LevelData.LevelName;
            gemsRequired.Text = ViewModel.LevelData.GemsRequired.ToString();
            timeAllowed.Text  = ViewModel.LevelData.TimeAllowed.ToString();
            
            Debug.Log("Refreshing objectives");
            for (int i = 0; i < ObjectiveCount; i++)
            {
                ObjectiveData od = ViewModel.LevelData.Objectives[i];
                // Both are read first: setting the type updates the objective from the target field.
                string t = od.Type.ToString();
                string v = od.Target.ToString();
                objectiveType[i].Text   = t;
                // The target is set last, so the final update for this row reads both the new type
                // and the new target.
                objectiveTarget[i].Text = v;
            }
        }

        /// <summary>
        /// Clones a template button for each cell type and wires the clone to activate that cell's
        /// tool. The template is then removed so only the clones remain when the panel is arranged.
        /// </summary>
        private void SetUpCellTypeButtons()
        {
            StackPanel  panel  = GetControl<StackPanel>("CellTypesPanel");
            UnityButton button = GetControl<UnityButton>("CellTypesPanel/ButtonTemplate");
            foreach (CellInfo cellInfo in GameData.Static.CellInfoByType.Values)
            {
                UnityButton b = button.Clone();
                b.Name      = $"{cellInfo.Type}Button";
                b.ImageName = cellInfo.SpriteName;
                b.OnPress  += (o,e) => ViewModel?.ActivateCellTool(cellInfo);
                b.SetParent(panel, false);
            }

            button.ClearParent();
            button.Destroy();
            
            panel.Arrange();
        }

        /// <summary>
        /// Builds the gizmo buttons the same way from the gizmo table.
        /// </summary>
        private void SetUpGizmoTypeButtons()
        {
            StackPanel  panel  = GetControl<StackPanel> ("GizmoTypesPanel");
            UnityButton button = GetControl<UnityButton>("GizmoTypesPanel/ButtonTemplate");
            foreach (var gizmoInfo in GameData.Static.GizmoInfoByType.Values)
            {
                UnityButton b = button.Clone();
                b.Name      = $"{gizmoInfo.Type}Button";
                b.ImageName = gizmoInfo.SpriteName;
                b.OnPress  += (o,e) => ViewModel?.ActivateGizmoTool(gizmoInfo);
                b.SetParent(panel, false);
            }

            button.ClearParent();
            button.Destroy();
            
            panel.Arrange();
        }

        /// <summary>
        /// New and Test call the state directly, while Save and Load first open their dialogs.
        /// </summary>
        private void SetUpMenu()
        {
            UnityButton newButton = GetControl<UnityButton>("Menu/NewButton");
            newButton.OnPress += (o,e) => ViewModel?.NewLevel();
            UnityButton saveButton = GetControl<UnityButton>("Menu/SaveButton");
            saveButton.OnPress += (o,e) => ShowSaveDialog();
            UnityButton loadButton = GetControl<UnityButton>("Menu/LoadButton");
            loadButton.OnPress += (o,e) => ShowLoadDialog();
            UnityButton testButton = GetControl<UnityButton>("Menu/TestButton");
            testButton.OnPress += (o,e) => ViewModel?.TestLevel();
        }

        private void SetUpSize()
        {
            // Control paths are built from each Side name, so every Side value needs matching
            // Size/<side> buttons. Increase passes +1 to ChangeSize and decrease passes −1.
            foreach (Side side in EnumExtensions.GetValues<Side>())
            {
                UnityButton increaseButton = GetControl<UnityButton>($"Size/{side}/IncreaseButton");
                increaseButton.OnPress += (o, e) => ViewModel?.ChangeSize(side, 1);
                UnityButton decreaseButton = GetControl<UnityButton>($"Size/{side}/DecreaseButton");
                decreaseButton.OnPress += (o,e) => ViewModel?.ChangeSize(side, -1);
            }

            UnityButton addBordersButton = GetControl<UnityButton>("Size/AddBordersButton");
            addBordersButton.OnPress += (o,e) => ViewModel?.AddBorders();
            UnityButton clearBordersButton = GetControl<UnityButton>("Size/ClearBordersButton");
            clearBordersButton.OnPress += (o,e) => ViewModel?.ClearBorders();
        }

        /// <summary>
        /// The level name is copied as typed. The number fields must parse as int; on failure the
        /// field is reset to "0" and that call leaves LevelData unchanged, and TimeAllowed stores
        /// only whole numbers.
        /// </summary>
        private void SetUpSettings()
        {
            levelName.OnTextChanged += (o, e) =>
            {
                ViewModel.LevelData.LevelName = e.Text;
            };
            gemsRequired.OnTextChanged += (o, e) =>
            {
                if (int.TryParse(e.Text, out int v))
                {
                    ViewModel.LevelData.GemsRequired = v;
                }
                else
                {
                    gemsRequired.Text = "0";
                }
            };
            timeAllowed.OnTextChanged += (o, e) =>
            {
                if (int.TryParse(e.Text, out int v))
                {
                    ViewModel.LevelData.TimeAllowed = v;
                }
                else
                {
                    timeAllowed.Text = "0";
                }
            };
        }
        
        private void SetUpObjectives()
        {
            for (int i = 0; i < ObjectiveCount; i++)
            {
                // The copy gives each handler its own row; a for-loop variable is shared, so
                // without it every handler would see ObjectiveCount.
                int row = i;
                objectiveType[i].OnOptionChanged += (o, e) => UpdateObjective(row);
                objectiveTarget[i].OnTextChanged += (o, e) => UpdateObjective(row);
            }
        }

        private void UpdateObjective(int i)
        {
            // Guards against a LevelData that holds fewer objectives than there are rows.
            if (i >= ViewModel.LevelData.Objectives.Length)
                return;
            
            var od = ViewModel.LevelData.Objectives[i];
            od.Type   = EnumExtensions.ToEnum<ObjectiveType>(objectiveType[i].Text);
            // Target text that does not parse as an int is stored as 0.
            od.Target = int.TryParse(objectiveTarget[i].Text, out int v) ? v : 0;
        }

        /// <summary>
        /// Both dialogs are shared views that receive the state as their view model before they are
        /// shown.
        /// </summary>
        private void ShowSaveDialog()
        {
            SaveDialog saveDialog = ViewSource.GetSharedView<SaveDialog>();
            saveDialog.ViewModel = ViewModel;
            saveDialog.Visible = true;
        }
        
        private void ShowLoadDialog()
        {
            LoadDialog loadDialog = ViewSource.GetSharedView<LoadDialog>();
            loadDialog.ViewModel = ViewModel;
            loadDialog.Visible = true;
        }
    }

    /// <summary>
    /// Each bind lists the files in CurrentPath that match Filter, searching the top folder only,
    /// and replaces the previous button bar with one button per file. Pressing a button hides the
    /// dialog and loads the file's full path.
    /// </summary>
    public class LoadDialog : UnityView<ISaveLoadViewModel>
    {
        public LoadDialog()
            : base("UI/Views/EditorView/LoadDialog")
        {
        }
        
        private GameObject buttonBar;
       
        protected override void BindData()
        {
            string[] files = System.IO.Directory.GetFiles(ViewModel.CurrentPath, ViewModel.Filter, System.IO.SearchOption.TopDirectoryOnly);
            // The old bar is destroyed first so that reopening the dialog does not stack bars.
            UnityEngine.Object.Destroy(buttonBar);
            buttonBar = Chemystery.Editor.ButtonBar.Create(ControlPath, "UI/LoadButtonBar", files.Select(fn => (fn, (System.Action)(() => Load(fn)))));
        }

        private void Load(string fileName)
        {
            Visible = false;
            ViewModel?.Load(fileName);
        }
    }

    /// <summary>
    /// The file name input is filled with the state's current FileName. Save hides the dialog and
    /// passes the typed name, while Cancel only hides it.
    /// </summary>
    public class SaveDialog : UnityView<ISaveLoadViewModel>
    {
        private readonly UnityTextInput fileNameTextInput;
        
        public SaveDialog()
            : base("UI/Views/EditorView/SaveDialog")
        {
            UnityButton saveButton = GetControl<UnityButton>("SaveButton");
            saveButton.OnPress += (o,e) =>
            {
                Visible = false;
                // The field is read when the button is pressed, so assigning it after the handler
                // is attached in the constructor still works.
                ViewModel?.Save(fileNameTextInput.Text);
            };
            UnityButton cancelButton = GetControl<UnityButton>("CancelButton");
            cancelButton.OnPress += (o,e) =>
            {
                Visible = false;
            };
            fileNameTextInput = GetControl<UnityTextInput>("FileName");
        }

        protected override void BindData()
        {
            fileNameTextInput.Text = ViewModel.FileName;
        }
    }
}
