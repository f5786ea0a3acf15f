/*
 * Reads and writes objects as JSON with Newtonsoft.Json, either from bundled Unity resources or
 * from files under Application.persistentDataPath. Relative paths are joined onto that folder with
 * Path.Combine. Saving and loading log the full path with forward slashes turned into backslashes.
 */
using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using PelroNia.Common;
using UnityEngine;

namespace PelroNia.Chemystery.Serialization
{
    public static class Json
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            Formatting = Formatting.Indented,
        };

        /// <summary>
        /// Goes through the ResourceFactory cache, so a resource read once is not loaded again. A
        /// missing resource throws ArgumentException naming it.
        /// </summary>
        public static T LoadJsonResource<T>(string resourceName)
        {
            var file = ResourceFactory.Load<TextAsset>(resourceName);
            if (file == null) throw new ArgumentException("Could not find resource: " + resourceName);
            var text = Encoding.UTF8.GetString(file.bytes);
            return JsonConvert.DeserializeObject<T>(text);
        }

        public static bool PersistentDataExists(string relativePath)
        {
            var fullName = Path.Combine(Application.persistentDataPath, relativePath);
            return File.Exists(fullName);
        }

        public static T LoadJsonPersistentData<T>(string relativePath)
        {
            var fullName = Path.Combine(Application.persistentDataPath, relativePath);
            Debug.Log("Loading data from " + fullName.AsWinPath());
            var text = File.ReadAllText(fullName);
            return JsonConvert.DeserializeObject<T>(text, Settings);
        }

        /// <summary>
        /// The indented formatting in Settings applies here. File.WriteAllText replaces any
        /// existing file and does not create missing folders.
        /// </summary>
        public static void SaveJsonPersistentData<T>(string relativePath, T data)
        {
            var text = JsonConvert.SerializeObject(data, Settings);
            var fullName = Path.Combine(Application.persistentDataPath, relativePath);
            Debug.Log("Saving data to " + fullName.AsWinPath());
            File.WriteAllText(fullName, text);
        }

        private static string AsWinPath(this string path) => path.Replace('/', '\\');
    }
}
