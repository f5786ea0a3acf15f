/*
 * Builds and steps one level. The constructor deserializes the level's JSON grid into cells and
 * actors, finds the player, and fills in defaults for time and gems. After StartSimulation, each
 * FixedUpdate advances the clock and the door, updates the actors, then settles game over or
 * victory; the camera follows the player whether or not the simulation runs. Actors spawned in the
 * meantime wait in a separate list until the next actor update.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using PelroNia.Common.Data.Grid;
using PelroNia.Rockcrash.Data;
using PelroNia.Rockcrash.Data.Actors;
using PelroNia.Rockcrash.Serialization;
using PelroNia.Rockcrash.Views.Gameplay;
using UnityEngine;
using Object = UnityEngine.Object;

namespace PelroNia.Rockcrash.Prototype
{
    public class World
    {
        public WorldState State { get; private set; }
        public LevelData LevelData { get; }
        public Grid Grid { get; private set; }
        public Player Player { get; }
        public List<Actor> Actors { get; } = new List<Actor>();
        public Stats Stats { get; } = new Stats();

        private List<Actor> spawnActors = new List<Actor>();

        private FollowCamera playerCamera;
        private bool simulate = false;
        private bool doorOpened = false;

        public World(LevelData levelData)
        {
            LevelData = levelData;
            SetUpGrid(LevelData);
            // First throws if the level has no Player actor, and the cast requires the factory to
            // return a Player for that type.
            Player = (Player) Actors.First(a => a.Type == ActorType.Player);

            playerCamera = new FollowCamera(Player);
            // A zero or negative time limit becomes 10 seconds, and this writes back into the
            // LevelData passed in.
            if (levelData.TimeAllowed <= 0f)
            {
                levelData.TimeAllowed = 10f;
            }

            Stats.TimeRemaining = levelData.TimeAllowed;

            // With no requirement set, every placed gem must be collected; for example, 7 gems
            // give GemsRequired 7.
            if (levelData.GemsRequired == 0)
            {
                var count = Actors.Where(a => a.Type == ActorType.Gem).Count();
                levelData.GemsRequired = count;
            }
        }

        private void SetUpGrid(LevelData levelData)
        {
            var worldData = JsonConvert.DeserializeObject<GridSerializer.WorldData>(levelData.Data);
            Grid = new Grid(worldData.Size);
            // Cell data is read column by column, x outer and y inner, so index i equals x *
            // Height + y.
            var i = 0;
            for (var x = 0; x < Grid.Size.Width; ++x)
            {
                for (var y = 0; y < Grid.Size.Height; ++y)
                {
                    var cellData = worldData.CellData[i++];
                    var coord = new Coordinate(x, y);
                    var cell = Grid[coord];
                    cell.Type = cellData.CellType;

                    if (cellData.GizmoType != ActorType.None)
                    {
                        var actor = ActorFactory.CreateAt(cellData.GizmoType, this, cell);
                        Actors.Add(actor);
                    }
                }
            }
        }

        public Actor SpawnActor(ActorType actorType, Cell cell)
        {
            // Held apart from Actors because adding to Actors while UpdateActors enumerates it
            // would throw. The spawn is merged in at the start of the next actor update.
            var actor = ActorFactory.CreateAt(actorType, this, cell);
            spawnActors.Add(actor);
            return actor;
        }

        public void StartSimulation()
        {
            simulate = true;
        }

        public void FixedUpdate()
        {
            if (simulate)
            {
                UpdateWorld();
                UpdateActors();
                UpdatePlayer();
            }

            playerCamera.Update();
        }

        private void UpdateWorld()
        {
            Stats.TimeTaken += Time.fixedDeltaTime;
            
            var timeRemaining = Stats.TimeRemaining - Time.fixedDeltaTime;
            Stats.TimeRemaining = Mathf.Max(0f, timeRemaining);

            // Opens once, on a step where the collected count equals the requirement, and only the
            // first closed-door cell found is changed.
            if (!doorOpened && Stats.GemsCollected == LevelData.GemsRequired)
            {
                doorOpened = true;
                var door = Grid.Cells.FirstOrDefault(c => c.Type == CellType.DoorClosed);
                if (door != null)
                {
                    door.Type = CellType.DoorOpen;
                }
            }
        }

        private void UpdateActors()
        {
            Actors.AddRange(spawnActors);
            spawnActors.Clear();

            foreach (var actor in Actors)
            {
                actor.Update(Time.fixedDeltaTime);
            }

            // Destroyed actors are removed only after every actor has updated, so the list does
            // not change during enumeration.
            RemoveDeadActors();
        }

        private void UpdatePlayer()
        {
            // Running out of time kills the player. Victory is checked after game over, so when
            // both conditions hold, State ends as Victory.
            if (Player.IsAlive && Stats.TimeRemaining <= 0f)
            {
                Player.Kill();
            }

            if (Player.HasBeenDestroyed)
            {
                State = WorldState.GameOver;
            }

            if (Player.Cell?.Type == CellType.DoorOpen)
            {
                State = WorldState.Victory;
            }
        }

        public void Destroy()
        {
            Grid.Destroy();
        }

        private void RemoveDeadActors()
        {
            Actors.RemoveAll(a => a.HasBeenDestroyed);
        }
    }
}
