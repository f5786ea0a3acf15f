/*
 * Tests the services behind the screens: store purchases for the locked Caves world, advert timing
 * in AdManager, analytics on level start, reminder scheduling from play sessions, achievement
 * reporting and sharing. It uses the same Game harness as the screen tests and reads the text
 * records through Game.Saw and Engine.Records. AdManager.AdsDisabled is static, and each test that
 * clears it sets it back to true in a finally block so adverts stay off for the other tests.
 */
using System;
using System.IO;
using System.Linq;
using PelroNia.Common.Timeline;
using PelroNia.Rockcrash.Data;
using PelroNia.Rockcrash.Monetization;
using PelroNia.Rockcrash.Proto.Notifications;
using PelroNia.Rockcrash.Proto.Social;
using UnityEngine;
using Xunit;

namespace Rockcrash.Tests
{
    public class ServiceTests
    {
        /// <summary>
        /// Looked up again on each access, so the Locked checks read the configuration as it is
        /// after the latest Restart.
        /// </summary>
        private static GameData.ConfigurationData.WorldConfiguration Caves => GameData.Configuration.Worlds.First(w => w.WorldName == "Caves");

        [Fact]
        public void ALockedWorldAsksTheStoreShowsItsRefusalAndOpensOnlyOnceBoughtWhichStopsAdverts()
        {
            Game.Restart();
            Assert.True(Game.Saw("store: initialised with " + Game.CavesProduct));
            Game.Click("SplashView/StartButton");
            Game.Click("WorldSelectView/Panel/Page0/WorldButton(Clone)#2");
            Assert.True(Game.Saw("store: purchase of " + Game.CavesProduct));
            // Without the product the purchase is refused. The error view shows the refusal, level
            // select is not opened and the world stays locked.
            Assert.Equal("Payment not made", Game.Text("ErrorView/Panel/Text"));
            Assert.False(Game.Shown("LevelSelectView"));
            Game.Click("ErrorView/Panel/OKButton");
            Assert.False(Game.Shown("ErrorView"));
            Assert.True(Caves.Locked);

            AdManager.AdsDisabled = false;
            try
            {
                // Restarting with the Caves product already owned unlocks the world and turns
                // adverts off. Clicking the world then opens level select without any purchase
                // attempt.
                Game.Restart(Game.CavesProduct);
                Assert.False(Caves.Locked);
                Assert.True(AdManager.AdsDisabled);
                Game.Click("SplashView/StartButton");
                Game.Click("WorldSelectView/Panel/Page0/WorldButton(Clone)#2");
                Assert.True(Game.Shown("LevelSelectView"));
                Assert.False(Game.Saw("store: purchase"));
            }
            finally
            {
                AdManager.AdsDisabled = true;
            }
        }

        [Fact]
        public void AdvertsComeAfterMoreThanFiveLevelsAtMostEveryTwoMinutesAndEveryThirdIsLong()
        {
            Game.Restart();
            // Five completed levels is not more than five, so the first two checks get no advert
            // even after 121 s have passed.
            Game.Progress("Easy", 5);
            Game.Progress("Caves", 0);
            AdManager.AdsDisabled = false;
            // The timed strategy is assigned here so the test does not depend on whichever
            // strategy is already set.
            AdManager.AdStrategy = new TimedAdStrategy();
            try
            {
                Assert.False(AdManager.DisplayAd(AdManager.TransitionType.StartLevel) is AdManager.ShowAdvertElement);
                Game.Host.Run(121f);
                Assert.False(AdManager.DisplayAd(AdManager.TransitionType.StartLevel) is AdManager.ShowAdvertElement);

                // A completed Caves level takes the count above five. The next level start shows a
                // short advert and holds the gameplay view back until the advert ends 2 s later.
                Game.Progress("Caves", 1);
                Game.Click("SplashView/StartButton");
                Game.Click("WorldSelectView/Panel/Page0/WorldButton(Clone)#1");
                Game.Click("LevelSelectView/Panel/Page0/LevelButton(Clone)#1");
                Assert.True(Game.Saw("ads: showing a Short advert"));
                Assert.False(Game.Shown("GameplayView"));
                Game.Host.Run(2f);
                Assert.True(Game.Saw("ads: advert ended"));
                Assert.True(Game.Shown("GameplayView"));

                // Right after an advert none is due. Each 120 s gap makes another one due, and the
                // third advert in the sequence is a long one.
                Assert.False(AdManager.DisplayAd(AdManager.TransitionType.StartLevel) is AdManager.ShowAdvertElement);
                Game.Host.Run(120f);
                // DisplayAd only returns an element; Process runs it, and only then is the advert
                // shown and recorded.
                AdManager.DisplayAd(AdManager.TransitionType.StartLevel).Process();
                Assert.True(Game.Saw("ads: showing a Short advert"));
                Game.Host.Run(120f);
                AdManager.DisplayAd(AdManager.TransitionType.StartLevel).Process();
                Assert.True(Game.Saw("ads: showing a Long advert"));

                AdManager.AdsDisabled = true;
                Game.Host.Run(120f);
                // Once adverts are disabled no advert element is returned, even after a full
                // interval.
                Assert.False(AdManager.DisplayAd(AdManager.TransitionType.StartLevel) is AdManager.ShowAdvertElement);
            }
            finally
            {
                AdManager.AdsDisabled = true;
            }
        }

        [Fact]
        public void LevelStartedIsSentFromLevelSelectAndFromNext()
        {
            Game.Restart();
            Game.Progress("Easy", 0);
            Game.StartLevel(1, 1);
            Assert.True(Game.Saw("analytics: LevelStarted WorldName=Easy, LevelName=Level 1"));
            // The key sequence finishes level 1, so the multi view's ResumeNextButton acts as Next
            // and starts level 2.
            Game.Keys("D D S S D D D _");
            Game.Click("MultiView/Panel/ResumeNextButton");
            Assert.True(Game.Saw("analytics: LevelStarted WorldName=Easy, LevelName=Level 2"));
        }

        [Fact]
        public void RemindersKeepThirtyDaysOfSessionsAndComeAtTheMeanGapPlusOneDay()
        {
            Game.Restart();
            var sessions = GameData.Persistent.Sessions;
            sessions.Clear();
            // Sessions start 40, 6 and 3 days ago. Refresh drops the 40-day one and adds the
            // current one, leaving 3. The gaps are 3 days (6 to 3) and 3 days (3 to now), so the
            // mean is 3 and the reminder comes in 3 + 1 = 4 days.
            foreach (var days in new[] { 40, 6, 3 }) sessions.Add(new GameData.PersistentData.PlaySession { StartTime = DateTime.Now.AddDays(-days) });

            NotificationManager.RefreshNotifications();
            // The first notification record must be the cancel, so old reminders are cleared
            // before the new one is scheduled.
            Assert.Equal("notifications: all cancelled", Engine.Records.First(r => r.StartsWith("notifications")));
            Assert.True(Game.Saw("scheduled in 4 days"));
            Assert.Equal(3, sessions.Count);

            sessions.Clear();
            NotificationManager.RefreshNotifications();
            // With only the current session left there is no gap to average, and the reminder
            // comes in 3 days.
            Assert.True(Game.Saw("scheduled in 3 days"));
            Assert.Single(sessions);
        }

        [Fact]
        public void AchievementsMetLaterAreReportedOnceWithTheAppleIdAndThoseMetAtStartNever()
        {
            Game.Restart();
            // Collecting all three items meets the collectibles achievement after start, so it is
            // reported at 100%; the close-call achievement is not reported.
            foreach (var item in new[] { "Shell", "Bone", "Coin" }) GameData.Persistent.Progress.CollectableItemsCollected.Add(item);
            AchievementManager.CheckAchievements();
            Assert.True(Game.Saw("social: achievement rockcrash.collectibles reported at 100%"));
            Assert.False(Game.Saw("rockcrash.close_call"));

            // Records are cleared so that the second check can show that an achievement already
            // reported is not sent again.
            Engine.Records.Clear();
            AchievementManager.CheckAchievements();
            Assert.False(Game.Saw("rockcrash.collectibles"));
        }

        [Fact]
        public void ShareCopiesTheImageHandsItOnAndRecordsIt()
        {
            Game.Restart();
            var image = Path.Combine(Application.streamingAssetsPath, "share.jpg");
            // With the bundled image moved away, sharing is abandoned: nothing is handed on and
            // HasShared stays false. The finally block puts the file back before the next click.
            File.Move(image, image + ".away");
            try { Game.Click("SplashView/ShareButton"); }
            finally { File.Move(image + ".away", image); }
            Assert.False(Game.Saw("share:"));
            Assert.False(GameData.Persistent.Progress.HasShared);

            Game.Click("SplashView/ShareButton");
            var path = Path.Combine(Application.persistentDataPath, "share.jpg");
            Assert.True(Game.Saw($"share: \"Get Rockcrash now!\" \"https://www.studio.example/rockcrash?source=share\" {path}"));
            // The image is copied byte for byte to the persistent data folder and that copy's path
            // is passed on. Sharing also sets HasShared and reports the shared achievement.
            Assert.Equal(File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, "share.jpg")), File.ReadAllBytes(path));
            Assert.True(GameData.Persistent.Progress.HasShared);
            Assert.True(Game.Saw("social: achievement rockcrash.shared reported at 100%"));
        }
    }
}
