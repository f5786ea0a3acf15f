/*
 * Shares a bundled image together with a link. It copies share.jpg out of streaming assets into
 * the persistent data folder and hands that copy to the platform share call. It then marks the
 * player as having shared, saves and checks achievements. Any exception along the way is shown
 * through ErrorUtil, and a failure before the share call leaves HasShared as it was.
 */
using static PelroNia.Common.Integration.UnityInterop;
using static PelroNia.Rockcrash.Data.GameData;
using PelroNia.Rockcrash.Proto.Social;
using PelroNia.Rockcrash.Views.Error;
using System.IO;
using UnityEngine;

namespace PelroNia.Rockcrash.Views.Splash
{
    public static class ShareManager
    {
        private const string ShareUrl = "https://www.studio.example/rockcrash?source=share";

        public static void Share()
        {
            string assetName = "share.jpg";
            try
            {
                string persistentNamePath = Path.Combine(Application.persistentDataPath, assetName);

                // Delete the persistentDataPath file if it exists.
                if (File.Exists(persistentNamePath))
                {
                    File.Delete(persistentNamePath);
                }

                string streamingAssetsNamePath = Path.Combine(Application.streamingAssetsPath, assetName);

                using WWW reader = new WWW(streamingAssetsNamePath);

                // Spins on the read until it completes, so the copy and the share below happen
                // within this same call.
                while (!reader.isDone)
                {
                }

                // A failed read leaves no image to share; it ends in the catch below.
                if (!string.IsNullOrEmpty(reader.error)) throw new IOException(reader.error);

                // The copy in persistent data gives the share call a plain file path.
                File.WriteAllBytes(persistentNamePath, reader.bytes);

                PelroNia.Common.Integration.UnityInterop.Share.ShareFile("Get Rockcrash now!", ShareUrl, persistentNamePath);
                // Set only once ShareFile has returned without throwing.
                Persistent.Progress.HasShared = true;
                Persistent.Save();

                AchievementManager.CheckAchievements();
            }
            catch (System.Exception exception)
            {
                ErrorUtil.ShowError(exception);
            }
        }
    }
}
