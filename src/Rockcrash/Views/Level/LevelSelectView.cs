/*
 * Lays out level buttons in pages. The constructor measures a template page and button to find how
 * many rows and columns fit and the offset that centres the grid. Binding rebuilds the pages from
 * the view model's levels and shows the first one. The previous and next buttons move between
 * pages and hide at either end.
 */
using System;
using System.Collections.Generic;
using PelroNia.Common;
using PelroNia.Common.UI;
using PelroNia.Common.Util;
using UnityEngine;

namespace PelroNia.Rockcrash.Views.Level
{
    public class LevelSelectView : UnityView<ILevelSelectViewModel>
    {
        private readonly int rows;
        private readonly int cols;
        private readonly Vector2 levelButtonSize;
        private readonly Vector2 topLeftOffset;
        private readonly List<UnityControl> pages = new List<UnityControl>();
        private readonly List<LevelButton> levelButtons = new List<LevelButton>();
        private readonly UnityControl panel;
        private readonly UnityButton prevButton;
        private readonly UnityButton nextButton;

        private readonly GameObject pagePrefab;
        private readonly GameObject levelButtonPrefab;
        private int currentPageNumber = 0;

        public LevelSelectView() : base("UI/Views/LevelSelectView")
        {
            panel = GetControl<UnityControl>("Panel");

            prevButton = GetControl<UnityButton>("Panel/PrevButton");
            prevButton.OnPress += (o, e) => SelectPage(currentPageNumber - 1);

            nextButton = GetControl<UnityButton>("Panel/NextButton");
            nextButton.OnPress += (o, e) => SelectPage(currentPageNumber + 1);

            var backButton = GetControl<UnityButton>("Panel/BackButton");
            backButton.OnPress += (o, e) => { ViewModel?.Back(); };

            // This page and the button below it are hidden templates, cloned once for each page
            // and button.
            pagePrefab = GameObject.FindChild("Panel/Page");

            var pageRectTransform = pagePrefab.GetComponent<RectTransform>();
            var panelSize = pageRectTransform.rect.size;
            pagePrefab.SetActive(false);

            levelButtonPrefab = GameObject.FindChild("Panel/Page/LevelButton");

            var levelButtonRTransform = levelButtonPrefab.GetComponent<RectTransform>();
            levelButtonSize = levelButtonRTransform.rect.size;
            levelButtonPrefab.SetActive(false);
            
            // Floor keeps whole buttons only. For example, a 500 by 300 page with 100 by 80
            // buttons gives 5 columns and 3 rows, with 0 by 60 to spare.
            rows = (int) Math.Floor(panelSize.y / levelButtonSize.y);
            cols = (int) Math.Floor(panelSize.x / levelButtonSize.x);

            var leftOffset = panelSize.x - cols * levelButtonSize.x;
            var topOffset = panelSize.y - rows * levelButtonSize.y;
            // Half the spare space goes on each side, negative in y because buttons are placed
            // downward; the example above gives (0, -30).
            topLeftOffset = new Vector2(leftOffset / 2f, -topOffset / 2f);
        }

        protected override void BindData()
        {
            // Reset first, because SelectPage hides pages[currentPageNumber] before switching.
            // This needs at least one level, or there is no page 0.
            currentPageNumber = 0;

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

            foreach (var levelButton in levelButtons)
            {
                levelButton.Destroy();
            }

            levelButtons.Clear();
        }

        private void CreatePagesAndButtons()
        {
            var levelCount = ViewModel.Levels.Count;
            var pageSize = rows * cols;
            // Rounds up so a partly filled last page still exists; for example, 16 levels at 15
            // per page give 2 pages.
            var pageCount = (int) Math.Ceiling((float) levelCount / pageSize);
            var levelIndex = 0;
            for (var pageIndex = 0; pageIndex < pageCount; ++pageIndex)
            {
                var page = InstantiatePage();
                page.Name = $"Page{pageIndex}";
                page.SetParent(panel, false);
                pages.Add(page);

                for (var row = 0; row < rows; ++row)
                {
                    for (var col = 0; col < cols; ++col)
                    {
                        // The break only leaves the column loop, so the remaining rows of the last
                        // page each break straight away.
                        if (levelIndex >= levelCount)
                            break;

                        var levelInfo = ViewModel.Levels[levelIndex];

                        var levelButton = InstantiateLevelButton(levelInfo);
                        levelButton.SetParent(page, false);
                        // For example, row 1, column 2 with 100 by 80 buttons and offset (0, -30)
                        // is placed at (200, -110).
                        levelButton.Position = new Vector2(levelButtonSize.x * col, -levelButtonSize.y * row) +
                                                topLeftOffset;
                        // The lambda captures this iteration's levelInfo, so each button selects
                        // its own level. The handler is attached whether or not the level is
                        // unlocked.
                        levelButton.OnPress += (o, e) => ViewModel.SelectLevel(levelInfo.Name);

                        levelButton.Visible = true;

                        levelIndex++;
                    }
                }
            }
        }

        private void SelectPage(int pageNumber)
        {
            var oldPageRect = pages[currentPageNumber];
            oldPageRect.Visible = false;

            // Requests past either end stay on the first or last page; the old page is hidden
            // before the index changes.
            currentPageNumber = MathUtil.Clamp(pageNumber, 0, pages.Count - 1);
            var newPageRect = pages[currentPageNumber];
            newPageRect.Visible = true;

            // With 3 pages, page 0 shows only Next and page 2 shows only Prev.
            prevButton.Visible = currentPageNumber > 0;
            nextButton.Visible = currentPageNumber < pages.Count - 1;
        }

        private UnityControl InstantiatePage()
        {
            var page = UnityEngine.Object.Instantiate(pagePrefab);
            return new UnityControl(page);
        }

        private LevelButton InstantiateLevelButton(LevelInfo levelInfo)
        {
            var levelButton = UnityEngine.Object.Instantiate(levelButtonPrefab);
            return new LevelButton(levelButton, levelInfo);
        }

        public class LevelButton : UnityButton
        {
            /// <summary>
            /// Indexed by star count after clamping to 0 to 3, so out-of-range counts show the
            /// nearest image.
            /// </summary>
            private static readonly List<string> StarImageNames = new List<string>
            {
                "UI/star_level_00",
                "UI/star_level_01",
                "UI/star_level_02",
                "UI/star_level_03"
            };
            
            public LevelButton(GameObject gameObject, LevelInfo levelInfo) : base(gameObject)
            {
                var label = GetControl<UnityLabel>("Text");
                label.Text = levelInfo.Name;
                // A locked level hides its name and stars, shows the lock image, and disables the
                // button.
                label.Visible = levelInfo.Unlocked;

                var stars = GetControl<UnityImage>("Stars");
                var starCount = MathUtil.Clamp(levelInfo.StarCount, 0, 3);
                stars.ImageName = StarImageNames[starCount];
                stars.Visible = levelInfo.Unlocked;

                var lockImage = GetControl<UnityImage>("Lock");
                lockImage.Visible = !levelInfo.Unlocked;

                Enabled = levelInfo.Unlocked;
            }
        }
    }
}
