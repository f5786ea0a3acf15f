// Test helpers: the game keeps static state, so one game is booted through the host for the whole
// run, with its persistent data in a fresh temporary folder; Restart puts it back on the splash.
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using PelroNia.Common.Data.Grid;
using PelroNia.Common.Integration;
using PelroNia.Rockcrash;
using PelroNia.Rockcrash.Data;
using PelroNia.Rockcrash.Data.Actors;
using PelroNia.Rockcrash.Monetization;
using PelroNia.Rockcrash.Prototype;
using PelroNia.Rockcrash.Serialization;
using PelroNia.Rockcrash.Views.Feedback;
using PelroNia.Rockcrash.Views.Gameplay;
using PelroNia.Rockcrash.Views.Notebook;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Rockcrash.Tests
{
    public static class Game
    {
        [ModuleInitializer]
        internal static void UseTemporaryData()
        {
            var folder = Path.Combine(Path.GetTempPath(), "rockcrash-tests-" + Guid.NewGuid());
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
            AppDomain.CurrentDomain.ProcessExit += (o, e) => Directory.Delete(folder, true);
        }

        private static Host host;

        /// <summary>The feedback prompt and adverts stay off unless a test turns them on.</summary>
        public static Host Host
        {
            get
            {
                if (host != null) return host;
                host = Host.Boot();
                FeedbackManager.DisableFeedback(false);
                AdManager.AdsDisabled = true;
                return host;
            }
        }

        public const string CavesProduct = "com.pelronia.rockcrash.worldpack_caves";

        /// <summary>Lets pending transitions end, hides every view, removes worlds and starts a new StartUp
        /// with a fresh store stand-in, where this test's own call marks a product bought.</summary>
        public static Host Restart(string boughtProduct = null)
        {
            Host.Run(2f);
            var store = new StoreStandIn();
            if (boughtProduct != null) store.MarkBought(boughtProduct);
            UnityInterop.RegisterStore(store);
            GameData.Store.PurchasedWorlds.Clear();
            // A level won from the editor is saved under the world "Editor"; it would count as completed.
            GameData.Persistent.Worlds.RemoveAll(w => w.WorldName == "Editor");
            foreach (var root in Scene.RootObjects.Where(r => r.name == "Game" || r.name == "World" || r.name == "EditorWorld" || r.name == "Driver"))
            {
                UnityEngine.Object.Destroy(root);
            }
            foreach (Transform view in Host.Find("UI/Views").transform) view.gameObject.SetActive(false);
            Host.Find("UI/Transitions/Squares").SetActive(false);
            Host.Frame();
            Engine.Records.Clear();
            new GameObject("Game").AddComponent<StartUp>();
            Host.Frame();
            return Host;
        }

        /// <summary>Forgets the world's progress, then marks its first levels complete.</summary>
        public static void Progress(string world, int completeLevels)
        {
            var levels = GameData.Persistent.Worlds.First(w => w.WorldName == world).Levels;
            for (var i = 0; i < levels.Count; i++)
            {
                levels[i].Complete = i < completeLevels;
                levels[i].MetObjectives.Clear();
                levels[i].BestStats = new StatCollection();
            }
        }

        /// <summary>Clicks as a player does and lets the square transition end.</summary>
        public static void Click(string path, float seconds = 1.2f)
        {
            var refusal = Host.Click(path);
            Assert.True(refusal == null, path + " " + refusal);
            Host.Run(seconds);
        }

        public static string Text(string path) => Host.Find(path).GetComponent<Text>().text;

        public static bool Shown(string path) => Host.Find(path).activeInHierarchy;

        public static bool Saw(string record) => Engine.Records.Any(r => r.Contains(record));

        /// <summary>Presses each key in turn ("D D S"); "_" waits a second.</summary>
        public static void Keys(string keys)
        {
            foreach (var key in keys.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                if (key == "_") Host.Run(1f);
                else Host.Press(Enum.Parse<KeyCode>(key));
            }
        }

        /// <summary>From the splash: Start, the world, then the level button on its page.</summary>
        public static void StartLevel(int world, int level)
        {
            Click("SplashView/StartButton");
            Click($"WorldSelectView/Panel/Page0/WorldButton(Clone)#{world}");
            if (level > 4) Click("LevelSelectView/Panel/NextButton", 0.1f);
            Click($"LevelSelectView/Panel/Page{(level - 1) / 4}/LevelButton(Clone)#{(level - 1) % 4 + 1}");
        }

        /// <summary>The world's rows as the host prints them.</summary>
        public static string[] Board() => Host.Show().Split('\n').Where(l => l.StartsWith("  |")).Select(l => l.Trim().Trim('|')).ToArray();

        /// <summary>A level from rows in the host's legend (actors stand on empty cells).</summary>
        public static LevelData Level(float timeAllowed, int gemsRequired, params string[] rows)
        {
            var cells = new[] { '.', '#', ' ', 'D', 'd', 'b', 'g', 'r', 'c', 'l', 'i', 'w', 's' };
            const string actors = " @O*HMBRGXQS";
            var width = rows[0].Length;
            var data = Enumerable.Range(0, width).SelectMany(x => rows.Select(row => row[x])).Select(c => new GridSerializer.CellData
            {
                CellType = actors.IndexOf(c) > 0 ? CellType.Empty : (CellType)Array.IndexOf(cells, c),
                GizmoType = actors.IndexOf(c) > 0 ? (ActorType)actors.IndexOf(c) : ActorType.None,
            });
            return new LevelData
            {
                WorldName = "Test",
                LevelName = "Test",
                GemsRequired = gemsRequired,
                TimeAllowed = timeAllowed,
                Data = JsonConvert.SerializeObject(new GridSerializer.WorldData { Size = new Size(width, rows.Length), CellData = data.ToArray() }),
            };
        }

        /// <summary>A World from rows, stepped by the frames as GameplayState steps it.</summary>
        public static World Play(LevelData level)
        {
            var world = new World(level);
            new GameObject("Driver").AddComponent<Driver>().World = world;
            Host.Frame();
            world.StartSimulation();
            return world;
        }

        public static void Move(World world, Direction direction, float seconds = 0.25f)
        {
            world.Player.InputDirection = direction;
            Host.Run(2 * Engine.FrameTime);
            world.Player.InputDirection = Direction.None;
            Host.Run(seconds);
        }

        public static CellType CellAt(World world, int x, int y) => world.Grid[new Coordinate(x, y)].Type;

        public static ActorType? ActorAt(World world, int x, int y) => world.Grid[new Coordinate(x, y)].Actor?.Type;

        public class Driver : MonoBehaviour
        {
            public World World;

            public void FixedUpdate() => World.FixedUpdate();
        }
    }
}
