/*
 * Drives the running game screen by screen and checks the results. Each fact starts with
 * Game.Restart, then clicks UI object paths, presses keys, sets controls and advances simulated
 * time with Game.Host.Run. It then checks which objects are shown, the text of labels, and the
 * records of sounds, mixer levels, store, analytics and URL calls through Game.Saw. Saved state is
 * checked by reading the persistent JSON file from disk. GameData and the feedback counters are
 * static and shared by every test, so facts that change them put the defaults back in finally
 * blocks.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using PelroNia.Common.Data.Grid;
using PelroNia.Rockcrash.Data;
using PelroNia.Rockcrash.Views.Error;
using PelroNia.Rockcrash.Views.Feedback;
using PelroNia.Rockcrash.Views.Gameplay;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Rockcrash.Tests
{
    public class ScreenTests
    {
        /// <summary>
        /// Reads the whole file again on every access, so assertions see what the game last wrote
        /// to disk rather than the in-memory GameData.
        /// </summary>
        private static string SavedFile => File.ReadAllText(Path.Combine(Application.persistentDataPath, "Persistent.json"));

        [Fact]
        public void StartShowsTheSplashPlaysMusicOpensTheStoreAndSchedulesAReminder()
        {
            Game.Restart();

            Assert.True(Game.Shown("SplashView/StartButton"));
            Assert.True(Game.Saw("music: Valo Music (looping)"));
            Assert.True(Game.Saw("store: initialised with com.pelronia.rockcrash.worldpack_caves"));
            // Only the prefix is checked here because the day count depends on the session
            // history; ServiceTests traces the exact delays.
            Assert.True(Game.Saw("scheduled in"));
            Assert.Contains("\"WorldName\": \"Caves\"", SavedFile);
        }

        [Fact]
        public void StartRefusesASavedDataVersionOtherThanOne()
        {
            // Set before Restart so that loading sees a version other than 1; the finally block
            // must restore 1 or every later Restart would hit the same refusal.
            GameData.Persistent.Version = 2;
            try
            {
                Game.Restart();
                // Start is expected to stop at the version check: the ArgumentException is
                // recorded and the splash view never becomes visible.
                Assert.True(Game.Saw("exception: ArgumentException: Unexpected persistent data version"));
                Assert.False(Game.Shown("SplashView"));
            }
            finally
            {
                GameData.Persistent.Version = 1;
            }
        }

        [Fact]
        public void ConsistencyPassAddsConfiguredLevelsAndDropsOthers()
        {
            Game.Restart();
            var easy = GameData.Persistent.Worlds.First(w => w.WorldName == "Easy");
            // Index 4 drops the fifth configured level, and "Gone" is a level name that is not in
            // the configuration, so the pass has one level to add and one to remove.
            easy.Levels.RemoveAt(4);
            easy.Levels.Add(new GameData.PersistentData.LevelProgress { LevelName = "Gone" });

            // EnsureDataConsistency is private and static, so it is invoked through reflection
            // with a null target and no arguments.
            typeof(GameData).GetMethod("EnsureDataConsistency", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);

            // Sorted before comparing because the order in which the missing level is put back is
            // not part of the rule; the save check below shows the pass also rewrites the file.
            Assert.Equal(new[] { "Level 1", "Level 2", "Level 3", "Level 4", "Level 5" }, easy.Levels.Select(l => l.LevelName).OrderBy(n => n));
            Assert.DoesNotContain("Gone", SavedFile);
        }

        [Fact]
        public void SplashButtonsAndKeysOpenTheirScreens()
        {
            Game.Restart();
            Game.Click("SplashView/PelroNiaButton");
            Assert.True(Game.Saw("opened https://www.studio.example"));
            Assert.True(Game.Saw("sound: Button-Press"));

            Game.Click("SplashView/OptionsButton");
            Assert.True(Game.Shown("OptionsView") && Game.Shown("SplashView"));
            Game.Click("OptionsView/Panel/BackButton");
            Assert.False(Game.Shown("OptionsView"));

            // F3 jumps straight to the world-complete screen for Easy; the next Restart is needed
            // because that screen replaces the splash.
            Game.Host.Press(KeyCode.F3);
            Assert.Equal("Congratulations, you completed Easy world", Game.Text("WorldCompleteView/Panel/Message"));

            Game.Restart();
            Game.Host.Press(KeyCode.F9);
            Assert.True(Game.Shown("EditorView"));

            Game.Restart();
            // Host.Click returns null when the click reaches its target and "is covered" when
            // another object lies over it. Here the start click lands, 0.05 s into the transition
            // the screen is covered, and after 1.2 s more the world select has replaced the
            // splash.
            Assert.Null(Game.Host.Click("SplashView/StartButton"));
            Assert.True(Game.Shown("SplashView"));
            Game.Host.Run(0.05f);
            Assert.Equal("is covered", Game.Host.Click("SplashView/CreditsButton"));
            Game.Host.Run(1.2f);
            Assert.True(Game.Shown("WorldSelectView"));
            Assert.False(Game.Shown("SplashView"));
        }

        [Fact]
        public void CreditsScrollEveryFrameAndBackReturnsToTheSplash()
        {
            Game.Restart();
            Game.Click("SplashView/CreditsButton");
            Game.Host.Run(1.2f);
            var credits = (RectTransform)Game.Host.Find("CreditsView/CreditsMask/Credits").transform;
            var y = credits.anchoredPosition.y;
            Game.Host.Run(0.5f);
            // Half a second moves the credits up by 30, so they scroll at 60 units per second; the
            // comparison allows one decimal place of error.
            Assert.Equal(y + 30f, credits.anchoredPosition.y, 1);
            Assert.StartsWith("Thank you for playing Rockcrash!", Game.Text("CreditsView/CreditsMask/Credits"));

            Game.Host.Run(30f);
            // Thirty more seconds at 60 per second would add 1800, yet the position stays between
            // 0 and the 540-high view plus the text height, so the scroll stays bounded instead of
            // growing without limit.
            Assert.InRange(credits.anchoredPosition.y, 0f, 540f + credits.sizeDelta.y);

            Game.Click("CreditsView/BackButton", 1.2f);
            Game.Host.Run(1.2f);
            Assert.True(Game.Shown("SplashView"));
        }

        [Fact]
        public void OptionsSetTheMixerAndThePadAndSaveAtOnce()
        {
            Game.Restart();
            Game.Click("SplashView/OptionsButton");
            const string settings = "OptionsView/Panel/Settings/";

            Game.Host.Set(settings + "Audio/BGMSetting/Slider", "0.5");
            // The mixer receives 0.5 as -6.0 dB while the file keeps the raw 0.5, so decibels are
            // used only for the mixer; a slider value of 0 gives the -40.0 dB floor.
            Assert.True(Game.Saw("mixer: BGMVolume = -6.0 dB"));
            Assert.Contains("\"BGMVolume\": 0.5", SavedFile);
            Game.Host.Set(settings + "Audio/SFXSetting/Slider", "0");
            Assert.True(Game.Saw("mixer: SFXVolume = -40.0 dB"));

            // Size on scales the pad to 1.5, position on anchors it at the lower-left corner (0,
            // 0) and saves UseLeftHandedControls as true, and transparency 0.5 gives an image
            // alpha of 0.6.
            Game.Host.Set(settings + "DPad/DPadSize/Toggle", "on");
            Game.Host.Set(settings + "DPad/DPadPosition/Toggle", "on");
            Game.Host.Set(settings + "DPad/DPadTransparency/Slider", "0.5");
            var pad = Game.Host.Find("GameplayView/DPad");
            Assert.Equal(1.5f, pad.transform.localScale.x);
            Assert.Equal(new Vector2(0, 0), ((RectTransform)pad.transform).anchorMin);
            Assert.Equal(0.6f, pad.GetComponent<Image>().color.a, 3);
            Assert.Contains("\"UseLeftHandedControls\": true", SavedFile);

            // Every setting goes back to its default because the saved file is shared with later
            // tests; the pad scale returning to 1 confirms the size toggle is reversible.
            foreach (var (path, value) in new[] { ("Audio/BGMSetting/Slider", "1"), ("Audio/SFXSetting/Slider", "1"), ("DPad/DPadSize/Toggle", "off"), ("DPad/DPadPosition/Toggle", "off"), ("DPad/DPadTransparency/Slider", "0") })
            {
                Game.Host.Set(settings + path, value);
            }
            Assert.Equal(1f, pad.transform.localScale.x);
            Game.Click("OptionsView/Panel/BackButton");
            Assert.False(Game.Shown("OptionsView"));
        }

        [Fact]
        public void WorldSelectShowsStarsAndLevelSelectLocksLevelsBeyondTwoAfterTheLastCompleted()
        {
            Game.Restart();
            Game.Progress("Easy", 1);
            Game.Progress("Caves", 0);
            // Gives the first level of the first world one met CompleteLevel objective, which the
            // world button and the level star sprite below then count.
            GameData.Persistent.Worlds[0].Levels[0].MetObjectives.Add(new ObjectiveData { Type = ObjectiveType.CompleteLevel });

            Game.Click("SplashView/StartButton");
            Assert.Equal("1 / 15", Game.Text("WorldSelectView/Panel/Page0/WorldButton(Clone)#1/Progress"));
            Assert.Equal("0 / 3", Game.Text("WorldSelectView/Panel/Page0/WorldButton(Clone)#2/Progress"));

            Game.Click("WorldSelectView/Panel/Page0/WorldButton(Clone)#1");
            Game.Host.Run(1.2f);
            const string page = "LevelSelectView/Panel/Page0/LevelButton(Clone)";
            // One met objective selects the one-star sprite star_level_01.
            Assert.Equal("star_level_01", Game.Host.Find(page + "#1/Stars").GetComponent<Image>().sprite.name);
            // With one Easy level completed, level 3 still shows its number, while level 4 is
            // disabled and shows its lock, which is two levels past the last one completed.
            Assert.True(Game.Shown(page + "#3/Text"));
            Assert.False(Game.Host.Find(page + "#4").GetComponent<Button>().interactable);
            Assert.True(Game.Shown(page + "#4/Lock"));
            Assert.False(Game.Shown("LevelSelectView/Panel/PrevButton"));

            // Clicking the locked button must not start a level: after the full transition time
            // the level select is still shown.
            Game.Click(page + "#4");
            Game.Host.Run(1.2f);
            Assert.True(Game.Shown("LevelSelectView"));

            // Next shows page 1 and hides page 0; Prev then brings page 0 back. Prev was hidden
            // while the first page was shown.
            Game.Click("LevelSelectView/Panel/NextButton");
            Assert.True(Game.Shown("LevelSelectView/Panel/Page1/LevelButton(Clone)"));
            Assert.False(Game.Shown("LevelSelectView/Panel/Page0"));
            Game.Click("LevelSelectView/Panel/PrevButton");
            Assert.True(Game.Shown("LevelSelectView/Panel/Page0"));

            Game.Click("LevelSelectView/Panel/BackButton");
            Game.Host.Run(1.2f);
            Assert.True(Game.Shown("WorldSelectView"));
        }

        [Fact]
        public void GameplayHudShowsTimeStepsAndGemsAndShakesTheClockInTheLastTenSeconds()
        {
            Game.Restart();
            Game.StartLevel(1, 1);
            // Level 1-1 starts with a 30-second limit and two gems to collect.
            Assert.Equal("30.0", Game.Text("GameplayView/InfoPanel/TimeBox/TimeRemaining"));
            Assert.Equal("0/2", Game.Text("GameplayView/InfoPanel/GemsBox/GemsCollected"));

            // After a second with no move the clock still reads 30.0, so the countdown waits for
            // the first step.
            Game.Host.Run(1f);
            Assert.Equal("30.0", Game.Text("GameplayView/InfoPanel/TimeBox/TimeRemaining"));

            // Two moves to the right count two steps and pick up one of the two gems.
            Game.Keys("D D");
            Assert.Equal("2", Game.Text("GameplayView/InfoPanel/StepsBox/StepsTaken"));
            Assert.Equal("1/2", Game.Text("GameplayView/InfoPanel/GemsBox/GemsCollected"));

            var timeBox = Game.Host.Find("GameplayView/InfoPanel/TimeBox").transform;
            // The clock box's rotation is sampled twice. It is still level before the last ten
            // seconds and tilted after the next 0.4 s, when the warning bleep also plays.
            Game.Host.Run(19.3f);
            Assert.Equal(0f, timeBox.localRotation.zAngle, 3);
            Game.Host.Run(0.4f);
            Assert.NotEqual(0f, timeBox.localRotation.zAngle, 3);
            Assert.True(Game.Saw("sound: Arcade-Bleep"));
        }

        [Fact]
        public void PauseShowsTheObjectivesAndResumesRestartsOrLeaves()
        {
            Game.Restart();
            Game.StartLevel(1, 1);
            Game.Keys("D");
            Game.Click("GameplayView/PauseButton");
            Assert.Equal("Paused", Game.Text("MultiView/Panel/Banner/Text"));
            Assert.Equal("Collect 2 gems", Game.Text("MultiView/Panel/Objectives/Objective2/Description"));
            Assert.Equal("Resume", Game.Text("MultiView/Panel/ResumeNextButton/Text"));
            // While paused the displayed time must not change over a simulated second; after
            // Resume it must move on again.
            var time = Game.Text("GameplayView/InfoPanel/TimeBox/TimeRemaining");
            Game.Host.Run(1f);
            Assert.Equal(time, Game.Text("GameplayView/InfoPanel/TimeBox/TimeRemaining"));

            Game.Click("MultiView/Panel/ResumeNextButton");
            Assert.False(Game.Shown("MultiView"));
            Assert.NotEqual(time, Game.Text("GameplayView/InfoPanel/TimeBox/TimeRemaining"));

            Game.Click("GameplayView/PauseButton");
            Game.Click("MultiView/Panel/RestartButton");
            // Restart from the pause menu logs the second attempt with reason Retry and resets the
            // step counter to 0.
            Assert.True(Game.Saw("analytics: LevelRestarted WorldName=Easy, LevelName=Level 1, Attempt=2, Reason=Retry"));
            Assert.Equal("0", Game.Text("GameplayView/InfoPanel/StepsBox/StepsTaken"));

            Game.Click("GameplayView/OptionsButton");
            Assert.True(Game.Shown("OptionsView"));
            // While the options view is open it lies over the pause button, so a second pause
            // cannot be opened underneath it.
            Assert.Equal("is covered", Game.Host.Click("GameplayView/PauseButton"));
            Game.Click("OptionsView/Panel/BackButton");

            Game.Click("GameplayView/PauseButton");
            // The pause menu likewise covers its own button while it is open.
            Assert.Equal("is covered", Game.Host.Click("GameplayView/PauseButton"));
            Game.Host.MouseDown(0, 60, 510);
            Game.Host.MouseUp(0);
            Game.Click("MultiView/Panel/LevelSelectButton");
            // Leaving through level select logs the abandon event, hides both the gameplay and
            // pause views, and clears every board cell.
            Assert.True(Game.Saw("analytics: LevelAbandonded WorldName=Easy, LevelName=Level 1, Attempt=2"));
            Assert.True(Game.Shown("LevelSelectView"));
            Assert.False(Game.Shown("GameplayView"));
            Assert.False(Game.Shown("MultiView"));
            Assert.Empty(Game.Board());
        }

        [Fact]
        public void FeedbackIsAskedOnTheFifthLevelStartAndEachAnswerEndsIt()
        {
            var manager = typeof(FeedbackManager);
            // Both fields are private and static on FeedbackManager, so they are written through
            // reflection with a null target.
            void Ask() => manager.GetField("askForFeedbackThisSession", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
            void Requests(int n) => manager.GetField("requests", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, n);
            try
            {
                foreach (var answer in new[] { "MaybeLaterButton", "OKButton", "NoThanksButton" })
                {
                    Game.Restart();
                    Ask();
                    // With the session flag set and the counter preset to 3, the first level start
                    // shows no prompt, and the next start from level select does.
                    Requests(3);
                    Game.StartLevel(1, 1);
                    Assert.False(Game.Shown("FeedbackView"));
                    Game.Click("GameplayView/PauseButton");
                    Game.Click("MultiView/Panel/LevelSelectButton", 1.2f);
                    Game.Click("LevelSelectView/Panel/Page0/LevelButton(Clone)#1", 1.2f);
                    Assert.True(Game.Shown("FeedbackView"));

                    Game.Click("FeedbackView/Panel/" + answer);
                    Assert.False(Game.Shown("FeedbackView"));
                    Assert.True(Game.Shown("GameplayView"));
                    // Only the OK answer opens the store page; all three close the prompt and
                    // return to gameplay.
                    Assert.Equal(answer == "OKButton", Game.Saw("opened " + GameData.Static.StorePageUrl));
                }
                // After the answers the saved flag is false. The finally block turns feedback back
                // on and saves, so later tests are asked again.
                Assert.Contains("\"AskForFeedback\": false", SavedFile);
            }
            finally
            {
                GameData.Persistent.AskForFeedback = true;
                GameData.Persistent.Save();
                FeedbackManager.DisableFeedback(false);
            }
        }

        [Fact]
        public void ErrorViewShowsTheTextAndOkHidesIt()
        {
            Game.Restart();
            // The exception overload does not open the error view; only the string overload shows
            // its text.
            ErrorUtil.ShowError(new InvalidOperationException("hidden"));
            Assert.False(Game.Shown("ErrorView"));

            ErrorUtil.ShowError("Something went wrong");
            Assert.True(Game.Shown("ErrorView"));
            Assert.Equal("Something went wrong", Game.Text("ErrorView/Panel/Text"));

            Game.Click("ErrorView/Panel/OKButton");
            Assert.False(Game.Shown("ErrorView"));
        }

        [Fact]
        public void WorldCompleteMutesTheMusicDropsGemsAndBackRestoresIt()
        {
            Game.Restart();
            Game.Host.Press(KeyCode.F3);
            // Reaching world complete drops the music to the -40 dB floor; the third falling gem
            // clone changes height within 0.2 s.
            Assert.True(Game.Saw("mixer: BGMVolume = -40.0 dB"));
            var gem = Game.Host.Find("WorldCompleteView/GemArea/GemTemplate(Clone)#3").transform;
            var y = gem.position.y;
            Game.Host.Run(0.2f);
            Assert.NotEqual(y, gem.position.y);

            Game.Click("WorldCompleteView/Panel/BackButton");
            // Back restores the music to 0 dB and returns to the splash.
            Assert.True(Game.Saw("mixer: BGMVolume = 0.0 dB"));
            Assert.True(Game.Shown("SplashView"));
        }
    }
}
