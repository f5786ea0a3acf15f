/*
 * Plays the game end to end through the host. Some tests go from the splash through world and
 * level select with Game.StartLevel and key presses, then check the views shown, the analytics and
 * social records and the saved Persistent.json. The rest build small levels from rows with
 * Game.Level and step a World directly with Game.Move and Host.Run, checking cells, actors and
 * stats, where x is the column and y the row counted from the first string. Each test begins with
 * Game.Restart because the game's state is static, and Game.Progress resets a world's saved
 * progress so completion flags are known.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PelroNia.Common.Data.Grid;
using PelroNia.Rockcrash.Data;
using PelroNia.Rockcrash.Data.Actors;
using PelroNia.Rockcrash.Prototype;
using PelroNia.Rockcrash.Views.Gameplay;
using UnityEngine;
using Xunit;

namespace Rockcrash.Tests
{
    public class PlayTests
    {
        /// <summary>
        /// Read afresh from the data folder on each use, so asserts see what was written to disk
        /// and not only the state in memory.
        /// </summary>
        private static string SavedFile => File.ReadAllText(Path.Combine(Application.persistentDataPath, "Persistent.json"));

        [Fact]
        public void WinningEasyLevelOneSavesProgressAndNextStartsLevelTwo()
        {
            Game.Restart();
            Game.Progress("Easy", 0);
            // The total gem count carries over between tests, so the test compares against the
            // value before this level instead of a fixed number.
            var gems = GameData.Persistent.Progress.GemsCollected;
            Game.StartLevel(1, 1);

            Game.Keys("D D S S D D");
            Assert.Equal("2/2", Game.Text("GameplayView/InfoPanel/GemsBox/GemsCollected"));
            // After six steps both gems are collected and the exit cell at row 3, column 6 prints
            // 'd'; the seventh step enters it, which is why StepsTaken is 7.
            Assert.Equal("d", Game.Board()[3].Substring(6, 1));
            Game.Keys("D");
            Game.Host.Run(2f);

            Assert.Equal("Victory", Game.Text("MultiView/Panel/Banner/Text"));
            // This route earns two stars; the third is left for the longer route of level 1 in
            // EveryLevelCanBeWonWithAllItsStars.
            Assert.True(Game.Shown("MultiView/Panel/Objectives/Objective2/Star/Fill"));
            Assert.False(Game.Shown("MultiView/Panel/Objectives/Objective3/Star/Fill"));
            Assert.Equal("Next", Game.Text("MultiView/Panel/ResumeNextButton/Text"));
            var level = GameData.GetLevelProgress("Easy", "Level 1");
            Assert.True(level.Complete);
            Assert.Equal(2, level.TierPoints);
            Assert.Equal(7, level.BestStats.StepsTaken);
            Assert.Equal(gems + 2, GameData.Persistent.Progress.GemsCollected);
            Assert.Contains("\"StepsTaken\": 7", SavedFile);

            Game.Click("MultiView/Panel/ResumeNextButton");
            // Next loads level 2 at once and records it as the selected level in the saved file.
            Assert.Equal("#@ O  ..*#", Game.Board()[1]);
            Assert.Contains("\"SelectedLevelName\": \"Level 2\"", SavedFile);
        }

        /// <summary>The README's winning keys of each level, and a second run of level 1 for its third gem.</summary>
        [Fact]
        public void EveryLevelCanBeWonWithAllItsStars()
        {
            // Marking the caves product bought makes the second world selectable; both worlds
            // start with no level complete so each entry below is a first win.
            Game.Restart(Game.CavesProduct);
            Game.Progress("Easy", 0);
            Game.Progress("Caves", 0);
            foreach (var (world, level, keys) in new[]
            {
                ("Easy", 1, "D D S S D D D"),
                ("Easy", 1, "D D S S D D W W D S S"),
                ("Easy", 2, "S S W W D D D _ _ D D D D S S"),
                ("Easy", 3, "D D D D D D D S S A A _ A S S D D D D D D D"),
                ("Easy", 4, "D D _ _ D D D D D S S S"),
                ("Easy", 5, "D D _ _ D S S D D D _ D D S"),
                ("Caves", 1, "D D _ _ D S _ A D D D"),
            })
            {
                // Each entry restarts to the splash, picks world 1 for Easy and 2 for Caves, and
                // the trailing "_" waits a second for the win to register.
                Game.Restart(Game.CavesProduct);
                Game.StartLevel(world == "Easy" ? 1 : 2, level);
                Game.Keys(keys + " _");
                Assert.True(Game.Saw($"analytics: LevelFinished WorldName={world}, LevelName=Level {level}"));
                // The achievements are checked after Easy level 5, the last Easy entry, once every
                // Easy level has been won along its starred route.
                if (world == "Easy" && level == 5)
                {
                    Assert.True(Game.Saw("social: achievement rockcrash.stars_collected reported"));
                    Assert.True(Game.Saw("social: achievement rockcrash.all_three_stars reported"));
                }
            }

            Game.Restart();
            Game.Click("SplashView/StartButton");
            // The counters match five Easy levels and one Caves level at three stars each.
            Assert.Equal("15 / 15", Game.Text("WorldSelectView/Panel/Page0/WorldButton(Clone)#1/Progress"));
            Assert.Equal("3 / 3", Game.Text("WorldSelectView/Panel/Page0/WorldButton(Clone)#2/Progress"));
        }

        [Fact]
        public void TheFirstWinThatCompletesAWorldShowsWorldCompleteAndALaterWinTheVictory()
        {
            Game.Restart();
            // Marking levels 1 to 4 complete makes this first win of level 5 the one that
            // completes the world.
            Game.Progress("Easy", 4);
            Game.StartLevel(1, 5);
            Game.Keys("D D _ _ D S S D D D _ D D S _");
            Assert.True(Game.Shown("WorldCompleteView"));

            Game.Restart();
            // Without Game.Progress the earlier completion of level 5 is kept, so this win shows
            // Victory, and as the last level it has no Next button.
            Game.StartLevel(1, 5);
            Game.Keys("D D _ _ D S S D D D _ D D S _");
            Assert.Equal("Victory", Game.Text("MultiView/Panel/Banner/Text"));
            Assert.False(Game.Shown("MultiView/Panel/ResumeNextButton"));
            Assert.Equal(2, GameData.GetLevelProgress("Easy", "Level 5").BestStats.BouldersPushed);

            Game.Click("MultiView/Panel/RestartButton");
            // Replaying from the victory panel counts as the second attempt with reason Replay.
            Assert.True(Game.Saw("LevelRestarted WorldName=Easy, LevelName=Level 5, Attempt=2, Reason=Replay"));
            Game.Click("GameplayView/PauseButton");
            Game.Click("MultiView/Panel/LevelSelectButton");
            Assert.True(Game.Shown("LevelSelectView"));
        }

        [Fact]
        public void LosingByTimeByDeathOrByF11EndsInGameOverAndClearsTheDeathlessRun()
        {
            Game.Restart();
            Game.Progress("Easy", 4);
            // A deathless entry is added so the asserts can show a loss removes it and the save is
            // rewritten.
            GameData.Persistent.Progress.DeathlessLevels.Add("Easy-Level 1");
            Game.StartLevel(1, 1);
            Game.Keys("D");
            // The level is still running after about 30 seconds of play but has timed out 2.5
            // seconds later.
            Game.Host.Run(30f);
            Assert.True(Game.Shown("GameplayView"));
            Game.Host.Run(2.5f);
            Assert.Equal("Game over", Game.Text("GameOverView/Panel/Title"));
            Assert.True(Game.Saw("LevelFailed WorldName=Easy, LevelName=Level 1, Reason=Timeout"));
            Assert.Empty(GameData.Persistent.Progress.DeathlessLevels);
            Assert.Contains("\"DeathlessLevels\": []", SavedFile);

            Game.Click("GameOverView/Panel/RestartButton");
            Assert.True(Game.Saw("LevelRestarted WorldName=Easy, LevelName=Level 1, Attempt=2, Reason=Retry"));
            // F11 ends the attempt in game over, and leaving it for level select records the
            // attempt as abandoned.
            Game.Keys("F11");
            Assert.True(Game.Shown("GameOverView"));
            Game.Click("GameOverView/Panel/LevelSelectButton");
            Assert.True(Game.Saw("LevelAbandonded WorldName=Easy, LevelName=Level 1, Attempt=2"));

            // With four levels a page, the only button on page 1 is level 5; this route differs
            // from its winning one and ends in game over.
            Game.Click("LevelSelectView/Panel/NextButton", 0.1f);
            Game.Click("LevelSelectView/Panel/Page1/LevelButton(Clone)");
            Game.Keys("D D _ _ D D _");
            Assert.True(Game.Shown("GameOverView"));
        }

        [Fact]
        public void TheDirectionPadMovesThePlayerByQuadrantWithADeadZone()
        {
            Game.Restart();
            Game.Progress("Easy", 0);
            Game.StartLevel(1, 1);
            var seen = new List<Direction>();
            DirectionPadControl.Instance.OnDirectionChanged += (o, e) => seen.Add(e.Direction);

            // The pad's centre is near (800,160): taps 60 pixels above, below and left of it give
            // North, South and West, each followed by None on release, while (805,163) lies in the
            // dead zone and raises no event.
            foreach (var (x, y) in new[] { (800, 220), (800, 100), (740, 160), (805, 163) })
            {
                Game.Host.MouseDown(0, x, y);
                Game.Host.MouseUp(0);
            }
            Assert.Equal(new[] { Direction.North, Direction.None, Direction.South, Direction.None, Direction.West, Direction.None }, seen);

            Game.Host.Run(0.5f);
            var before = string.Join("|", Game.Board()).IndexOf('@');
            // Holding right of the centre for 0.1 s moves the player one cell east, so '@' shifts
            // by one in the joined board.
            Game.Host.MouseDown(0, 860, 160);
            Game.Host.Run(0.1f);
            Game.Host.MouseUp(0);
            Game.Host.Run(0.4f);
            Assert.Equal(before + 1, string.Join("|", Game.Board()).IndexOf('@'));
        }

        [Fact]
        public void PushingWorksOnlySidewaysIntoAnOpenEmptyCell()
        {
            Game.Restart();
            // Row 1 holds a boulder at 2, the player at 3, a boulder at 4 and grass at 5: east is
            // refused because grass is not an empty cell, while west pushes the boulder into the
            // empty cell at 1.
            var world = Game.Play(Game.Level(30, 0, "#######", "# O@O.#", "#######"));
            Game.Move(world, Direction.East);
            Assert.Equal(ActorType.Player, Game.ActorAt(world, 3, 1));
            Game.Move(world, Direction.West);
            Assert.Equal(ActorType.Boulder, Game.ActorAt(world, 1, 1));
            Assert.Equal(ActorType.Player, Game.ActorAt(world, 2, 1));
            Assert.Equal(1, world.Stats.BouldersPushed);

            Game.Restart();
            // The boulder stands straight above the player, so pushing north fails even with a
            // full second and no push is counted.
            world = Game.Play(Game.Level(30, 0, "#####", "#.O.#", "#.@.#", "#####"));
            Game.Move(world, Direction.North, 1f);
            Assert.Equal(ActorType.Boulder, Game.ActorAt(world, 2, 1));
            Assert.Equal(ActorType.Player, Game.ActorAt(world, 2, 2));
            Assert.Equal(0, world.Stats.BouldersPushed);
        }

        [Fact]
        public void BouldersFallAndRollOffOtherFallingActors()
        {
            Game.Restart();
            // Column 2 holds two boulders over grass; the upper one leaves (2,1), rolls off the
            // lower one to the west and ends at (1,3), while the lower one stays on the grass.
            var world = Game.Play(Game.Level(30, 0, "@####", "# O #", "# O #", "# . #", "#####"));
            Game.Host.Run(1.5f);
            Assert.Null(Game.ActorAt(world, 2, 1));
            Assert.Equal(ActorType.Boulder, Game.ActorAt(world, 2, 2));
            Assert.Equal(ActorType.Boulder, Game.ActorAt(world, 1, 3));
        }

        [Fact]
        public void OnlyAFallingObjectWithMomentumCrushesACreature()
        {
            Game.Restart();
            // The boulder at (1,1) falls through the empty (1,2) onto the monster at (1,3),
            // leaving both cells empty with one kill; the boulder at (3,1), resting on the '@'
            // below it from the start, stays and world.Player lives.
            var world = Game.Play(Game.Level(30, 0, "@####", "#O#O#", "# #@#", "#M###", "#####"));
            Game.Host.Run(1f);
            Assert.Null(Game.ActorAt(world, 1, 3));
            Assert.Null(Game.ActorAt(world, 1, 2));
            Assert.Equal(1, world.Stats.MonstersKilled);
            Assert.Equal(ActorType.Boulder, Game.ActorAt(world, 3, 1));
            Assert.True(world.Player.IsAlive);

            Game.Restart();
            // Here the boulder falls one empty cell onto the player, kills it and ends in the
            // player's cell.
            world = Game.Play(Game.Level(30, 0, "###", "#O#", "# #", "#@#", "###"));
            Game.Host.Run(1f);
            Assert.False(world.Player.IsAlive);
            Assert.Equal(ActorType.Boulder, Game.ActorAt(world, 1, 3));
        }

        [Fact]
        public void KeysOpenOnlyTheirOwnDoorsAndAreSpent()
        {
            Game.Restart();
            // Row 1: grass, red door, player, blue key, empty, blue door. West is blocked by the
            // red door without its key; three steps east take the blue key and open the blue door,
            // which becomes empty and uses up the key.
            var world = Game.Play(Game.Level(30, 0, "#########", "#.r@B b #", "#########"));
            Game.Move(world, Direction.West);
            Assert.Equal(ActorType.Player, Game.ActorAt(world, 3, 1));
            Assert.Equal(CellType.RedKeyDoor, Game.CellAt(world, 2, 1));

            Game.Move(world, Direction.East);
            Assert.Contains(ActorType.BlueKey, world.Player.CollectiblesHeld);
            Game.Move(world, Direction.East);
            Game.Move(world, Direction.East);
            Assert.Equal(CellType.Empty, Game.CellAt(world, 6, 1));
            Assert.Equal(ActorType.Player, Game.ActorAt(world, 6, 1));
            Assert.Empty(world.Player.CollectiblesHeld);
            Assert.Equal(new[] { ActorType.BlueKey }, world.Stats.ProgressCollectedItems);
        }

        [Fact]
        public void PlayersAndPushedBouldersSlideOnIce()
        {
            Game.Restart();
            // The player at (1,1) slides across the ice at (2,1) and (3,1) to the first empty cell
            // (4,1), and each cell passed counts as a step.
            var world = Game.Play(Game.Level(30, 0, "#######", "#@ii  #", "#.Oii #", "#######"));
            Game.Move(world, Direction.East, 1f);
            Assert.Equal(ActorType.Player, Game.ActorAt(world, 4, 1));
            Assert.Equal(3, world.Stats.StepsTaken);

            Game.Move(world, Direction.West, 1f);
            Game.Move(world, Direction.South);
            // From the grass at (1,2) the push sends the boulder across the ice at (3,2) and (4,2)
            // to (5,2), while the player stops in the boulder's old cell (2,2).
            Game.Move(world, Direction.East, 1f);
            Assert.Equal(ActorType.Boulder, Game.ActorAt(world, 5, 2));
            Assert.Equal(ActorType.Player, Game.ActorAt(world, 2, 2));
        }

        [Fact]
        public void DropsIntoWaterAndLavaAndABoulderMakesWaterAStone()
        {
            Game.Restart();
            // Row 1: player, boulder, water, empty, boulder, lava. The first push sinks the
            // boulder and turns the water into a walkable stone; three steps later the second
            // boulder is pushed into lava, which stays lava, and the player stands at (5,1).
            var world = Game.Play(Game.Level(30, 0, "########", "#@Ow Ol#", "########"));
            Game.Move(world, Direction.East, 1f);
            Assert.Equal(CellType.WaterStone, Game.CellAt(world, 3, 1));
            Assert.Null(Game.ActorAt(world, 3, 1));

            Game.Move(world, Direction.East);
            Game.Move(world, Direction.East);
            Game.Move(world, Direction.East, 1f);
            Assert.Equal(CellType.Lava, Game.CellAt(world, 6, 1));
            Assert.Null(Game.ActorAt(world, 6, 1));
            Assert.Equal(ActorType.Player, Game.ActorAt(world, 5, 1));

            // Stepping into the lava kills the player and destroys it.
            Game.Move(world, Direction.East, 1f);
            Assert.False(world.Player.IsAlive);
            Assert.True(world.Player.HasBeenDestroyed);
        }

        [Fact]
        public void ABombExplodesWhereItLandsBreakingCrackedWallsAndGrass()
        {
            Game.Restart();
            // The bomb at (2,1) falls through (2,2) and explodes at (2,3): the cracked wall at
            // (1,3) becomes empty and the gem at (3,3) is destroyed, while the plain wall at (1,2)
            // and the grass at (4,3), two cells away, are kept.
            var world = Game.Play(Game.Level(30, 0, "@######", "##X####", "## ####", "#c *.##", "#######"));
            Game.Host.Run(1.2f);
            Assert.Equal(CellType.Empty, Game.CellAt(world, 1, 3));
            Assert.Equal(CellType.Wall, Game.CellAt(world, 1, 2));
            Assert.Equal(CellType.Grass, Game.CellAt(world, 4, 3));
            Assert.Null(Game.ActorAt(world, 3, 3));
            Assert.Null(Game.ActorAt(world, 2, 3));
            Assert.True(Game.Saw("sound: Bomb-Explode"));
        }

        [Fact]
        public void EachMonsterMovesItsOwnWayAndKillsThePlayerByEnteringItsCell()
        {
            Game.Restart();
            // Starting cells: Marcher (3,1), Spider (1,2), Hugger (5,4), Squidy (1,5). The asserts
            // trace their first moves: Marcher to (2,1) and staying there, Spider down to (1,3)
            // and back, Hugger to (4,4), (4,3) and then (5,3), Squidy still at (1,5).
            var world = Game.Play(Game.Level(30, 0, "@#######", "#  M   #", "#S######", "# ##   #", "###  H #", "#Q     #", "########"));
            Game.Host.Run(0.25f);
            Assert.Equal(ActorType.Marcher, Game.ActorAt(world, 2, 1));
            Assert.Equal(ActorType.Spider, Game.ActorAt(world, 1, 3));
            Assert.Equal(ActorType.Hugger, Game.ActorAt(world, 4, 4));
            Assert.Equal(ActorType.Squidy, Game.ActorAt(world, 1, 5));
            Game.Host.Run(0.3f);
            Assert.Equal(ActorType.Hugger, Game.ActorAt(world, 4, 3));
            Assert.Equal(ActorType.Spider, Game.ActorAt(world, 1, 2));
            Assert.Equal(ActorType.Marcher, Game.ActorAt(world, 2, 1));
            Game.Host.Run(0.2f);
            Assert.Equal(ActorType.Hugger, Game.ActorAt(world, 5, 3));

            Game.Restart();
            // The monster at (4,1) walks west into the player; the world stays Playing for a while
            // after the death before switching to GameOver.
            world = Game.Play(Game.Level(30, 0, "######", "#@  M#", "######"));
            Game.Host.Run(1f);
            Assert.False(world.Player.IsAlive);
            Assert.Equal(WorldState.Playing, world.State);
            Game.Host.Run(2f);
            Assert.Equal(WorldState.GameOver, world.State);
        }

        [Fact]
        public void ACrushedHuggerBurstsIntoGems()
        {
            Game.Restart();
            // The boulder drops through the ice at (2,2) onto the Hugger at (2,3); gems then fill
            // (1,3), (2,3) and (3,3), clearing the grass at (1,3), while (4,3) stays without a
            // gem.
            var world = Game.Play(Game.Level(30, 0, "@#####", "##O###", "##i###", "#.H. #", "######"));
            Game.Host.Run(1f);
            Assert.Equal(1, world.Stats.MonstersKilled);
            Assert.Equal(new ActorType?[] { ActorType.Gem, ActorType.Gem, ActorType.Gem, null }, new[] { 1, 2, 3, 4 }.Select(x => Game.ActorAt(world, x, 3)));
            Assert.Equal(CellType.Empty, Game.CellAt(world, 1, 3));
            Assert.Null(Game.ActorAt(world, 2, 2));
        }

        [Fact]
        public void TheExitOpensWhenTheGemsCollectedEqualTheGemsRequiredAndWinsWhenEntered()
        {
            Game.Restart();
            var world = Game.Play(Game.Level(30, 0, "######", "#@*.D#", "#.*..#", "######"));
            // Although the level asks for 0 gems, the World requires 2, as many as the rows hold.
            Assert.Equal(2, world.LevelData.GemsRequired);
            Game.Move(world, Direction.East);
            Assert.Equal(CellType.DoorClosed, Game.CellAt(world, 4, 1));
            // The first gem leaves the exit closed; the second, at (2,2), makes collected equal
            // required and opens it, and only stepping north into (4,1) wins.
            Game.Move(world, Direction.South);
            Assert.Equal(CellType.DoorOpen, Game.CellAt(world, 4, 1));
            Game.Move(world, Direction.East);
            Game.Move(world, Direction.East);
            Assert.Equal(WorldState.Playing, world.State);
            Game.Move(world, Direction.North);
            Assert.Equal(WorldState.Victory, world.State);
        }
    }
}
