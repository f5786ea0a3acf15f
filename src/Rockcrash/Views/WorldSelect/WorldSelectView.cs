/*
 * World-select screen that lays world buttons out in pages sized from the scene's page and button
 * templates. It shows one page at a time, with previous and next buttons. The constructor measures
 * the templates once to fix the grid. Each BindData destroys the old pages and buttons, rebuilds
 * them from ViewModel.Worlds and shows the first page. Button presses call back into the view
 * model with the world's name.
 */
using System;
using System.Collections.Generic;
using PelroNia.Common;
using PelroNia.Common.UI;
using PelroNia.Common.Util;
using UnityEngine;

namespace PelroNia.Rockcrash.Views.WorldSelect
{
    public class WorldSelectView : UnityView<IWorldSelectViewModel>
    {
        private readonly int rows;
        private readonly int cols;
        private readonly Vector2 worldButtonSize;
        private readonly Vector2 topLeftOffset;
        private readonly UnityControl panel;
        private readonly UnityButton prevButton;
        private readonly UnityButton nextButton;
        private readonly List<UnityControl> pages = new List<UnityControl>();
        private readonly List<WorldButton> worldButtons = new List<WorldButton>();
        private readonly GameObject pagePrefab;
        private readonly GameObject worldButtonPrefab;
        private int currentPageNumber = 0;
        
        public WorldSelectView() : base("UI/Views/WorldSelectView")
        {
            panel = GetControl<UnityControl>("Panel");
            prevButton = GetControl<UnityButton>("Panel/PrevButton");
            prevButton.OnPress += (o, e) => SelectPage(currentPageNumber - 1);
            nextButton = GetControl<UnityButton>("Panel/NextButton");
            nextButton.OnPress += (o, e) => SelectPage(currentPageNumber + 1);
            
            var backButton = GetControl<UnityButton>("Panel/BackButton");
            backButton.OnPress += (o, e) => ViewModel?.Back();
            
            pagePrefab = GameObject.FindChild("Panel/Page");
            var pageRect = pagePrefab.GetComponent<RectTransform>();
            var pageSize = pageRect.rect.size;
            // Templates are hidden so they never show themselves; their clones are made visible as
            // they are used.
            pagePrefab.SetActive(false);
            
            worldButtonPrefab = GameObject.FindChild("Panel/Page/WorldButton");
            var worldButtonRect = worldButtonPrefab.GetComponent<RectTransform>();
            worldButtonSize = worldButtonRect.rect.size;
            worldButtonPrefab.SetActive(false);

            // The grid holds as many whole buttons as fit. For example, an 800 × 600 page with 200
            // × 150 buttons gives 4 columns and 4 rows.
            rows = (int)System.Math.Floor(pageSize.y / worldButtonSize.y);
            cols = (int)System.Math.Floor(pageSize.x / worldButtonSize.x);

            // Leftover space is split evenly so the grid is centred: 850 wide with 4 × 200 leaves
            // 50, giving an offset of 25. y is negated because rows go downward.
            var xMargin = pageSize.x - (cols * worldButtonSize.x);
            var yMargin = pageSize.y - (rows * worldButtonSize.y);
            topLeftOffset = new Vector2(xMargin / 2, -yMargin / 2);
        }
        
        protected override void BindData()
        {
            // Clearing first means repeated binds do not pile up pages and buttons.
            DestroyPagesAndButtons();
            CreatePagesAndButtons();
            SelectPage(0);
        }

        private void DestroyPagesAndButtons()
        {
            foreach (var page in pages)
            {
                page.Destroy();
            }
            
            pages.Clear();

            foreach (var worldButton in worldButtons)
            {
                worldButton.Destroy();
            }
            
            worldButtons.Clear();
        }

        private void CreatePagesAndButtons()
        {
            var worldCount = ViewModel.Worlds.Count;
            var maxWorldsPerPage = rows * cols;
            // Rounds up so a partly filled last page still exists, e.g. 17 worlds at 16 per page
            // gives 2 pages.
            var pageCount = (int) Math.Ceiling((double) worldCount / maxWorldsPerPage);
            var worldIndex = 0;
            
            for (var pageNum = 0; pageNum < pageCount; ++pageNum)
            {
                var page = CreatePage();
                page.Name = $"Page{pageNum}";
                page.SetParent(panel, false);
                pages.Add(page);
                
                for (var row = 0; row < rows; ++row)
                {
                    for (var col = 0; col < cols; ++col)
                    {
                        if (worldIndex >= worldCount)
                        {
                            // Leaves only the column loop; later rows hit the same check at once,
                            // and only the last page can be partly filled.
                            break;
                        }
                        
                        var worldInfo = ViewModel.Worlds[worldIndex];
                        var button = CreateWorldButton(worldInfo);
                        button.SetParent(page, false);
                        
                        // Steps one button size per column and row, shifted by the centring
                        // offset.
                        button.Position = new Vector2(worldButtonSize.x * col, -worldButtonSize.y * row) + topLeftOffset;
                        // worldInfo is declared inside the loop, so each handler captures its own
                        // world.
                        button.OnPress += (o, e) => ViewModel.SelectWorld(worldInfo.Name);
                        button.Visible = true;
                        
                        ++worldIndex;
                    }
                }
            }
        }

        /// <summary>
        /// Reads pages[currentPageNumber] first, so at least one page must exist.
        /// </summary>
        private void SelectPage(int pageNumber)
        {
            // Hide the current page
            var currentPage = pages[currentPageNumber];
            currentPage.Visible = false;
            
            // Show the new page
            currentPageNumber = MathUtil.Clamp(pageNumber, 0, pages.Count - 1);
            // The index was clamped to 0..pages.Count - 1, so pressing past either end stays on
            // the end page.
            var newPage = pages[currentPageNumber];
            newPage.Visible = true;
            
            // Show/hide page buttons as appropriate
            prevButton.Visible = currentPageNumber > 0;
            // Next is shown only when a later page exists; with 3 pages it hides on the third.
            nextButton.Visible = currentPageNumber < pages.Count - 1;
        }

        private UnityControl CreatePage()
        {
            var clone = UnityEngine.Object.Instantiate(pagePrefab);
            return new UnityControl(clone);
        }
        
        private WorldButton CreateWorldButton(WorldInfo worldInfo)
        {
            var clone = UnityEngine.Object.Instantiate(worldButtonPrefab);
            return new WorldButton(clone, worldInfo);
        }

        public class WorldButton : UnityButton
        {
            public WorldButton(GameObject gameObject, WorldInfo worldInfo) : base(gameObject)
            {
                Text = worldInfo.Name;

                var progressLabel = GetControl<UnityLabel>("Progress");
                // Shows progress as collected over total, e.g. "3 / 10".
                progressLabel.Text = $"{worldInfo.CollectedStars} / {worldInfo.TotalStars}";
            }
        }
    }
}
