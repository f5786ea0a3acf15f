/*
 * Runs one attempt at a level. It builds a World from the level data, feeds it direction-pad or
 * keyboard input each frame and steps it on the fixed update. On a win or a loss it records
 * progress and moves to the victory, world-complete or game-over state. GameplayView is bound to
 * this state and reads World and DPadDirection from it. The simulation starts only on the first
 * non-empty input, and both update paths return early while the paused flag is set.
 */
using System;
using System.Linq;
using PelroNia.Chemystery.Prototyping.V1;
using PelroNia.Chemystery.Test;
using PelroNia.Common.Data.Grid;
using PelroNia.Rockcrash.Data;
using static PelroNia.Rockcrash.Data.GameData;
using PelroNia.Rockcrash.Data.Objective;
using PelroNia.Rockcrash.Monetization;
using PelroNia.Rockcrash.Proto.Social;
using PelroNia.Rockcrash.Prototype;
using PelroNia.Rockcrash.Views.Editor;
using PelroNia.Rockcrash.Views.Feedback;
using PelroNia.Rockcrash.Views.GameOver;
using PelroNia.Rockcrash.Views.Level;
using PelroNia.Rockcrash.Views.Notebook;
using PelroNia.Rockcrash.Views.Options;
using PelroNia.Rockcrash.Views.Pause;
using PelroNia.Rockcrash.Views.Splash;
using PelroNia.Rockcrash.Views.Victory;
using PelroNia.Rockcrash.Views.WorldComplete;
using UnityEngine;

namespace PelroNia.Rockcrash.Views.Gameplay
{
    public class GameplayState : SingleViewState<GameplayView>
    {
        /// <summary>
        /// When true, entering this state may push the feedback prompt on top of play.
        /// </summary>
        private readonly bool canAskForFeedback;

        public World World { get; }

        /// <summary>
        /// Attempt number passed on to analytics and to the pause, game-over and victory states.
        /// </summary>
        public int Attempt { get; }

        /// <summary>
        /// Set by the view from the on-screen direction pad; None means the keyboard is read
        /// instead.
        /// </summary>
        public Direction DPadDirection { get; set; }

        /// <summary>
        /// Set by PushedDown and cleared by PoppedUp; while true, Update and FixedUpdate do
        /// nothing.
        /// </summary>
        bool paused = false;
        /// <summary>
        /// Becomes true on the first frame with any input direction and is never cleared, so the
        /// world and the view's timer shake start once per state object.
        /// </summary>
        bool pressed = false;

        public GameplayState(LevelData level, int attempt, bool canAskForFeedback = false)
        {
            Attempt = attempt;
            this.canAskForFeedback = canAskForFeedback;

            // The World is created here rather than in Enter, and Exit destroys it.
            World = new World(level);
        }

        public override void Enter()
        {
            base.Enter();

            if (canAskForFeedback && FeedbackManager.ShouldAskForFeedback())
            {
                // The feedback state's callback pops it, which returns control to this state.
                PushState(new FeedbackState(() => PopState()));
            }
        }

        public override void Exit()
        {
            base.Exit();

            // Releases the world built in the constructor, after the base class has hidden the
            // view.
            World.Destroy();
        }

        public void Pause()
        {
            PushState(new PauseState(World.LevelData, Attempt));
        }

        public void ShowOptions()
        {
            PushState(new OptionsState());
        }

        public override void PushedDown()
        {
            paused = true;
        }

        public override void PoppedUp()
        {
            paused = false;
        }

        public override void Update()
        {
            if (paused)
            {
                return;
            }

            View.Update();

            // The direction pad wins over the keyboard: the keys are read only when the pad
            // reports None.
            World.Player.InputDirection = DPadDirection == Direction.None ? GetKeyDirection() : DPadDirection;

            // The first non-None input starts both the world and the view's timer shake, for
            // example pressing D on any frame; later input does not start them again.
            if (!pressed && World.Player.InputDirection != Direction.None)
            {
                pressed = true;

                World.StartSimulation();
                View.StartSimulation();
            }

            if (SpecialInput.IsKeyDown(KeyBindings.EditorMode))
            {
                // The editor key swaps to the editor, opened on this level's data.
                ChangeState(new EditorState(World.LevelData));
            }

            if (SpecialInput.IsKeyDown(KeyCode.F11))
            {
                // F11 ends the attempt as a loss, through the same path as a real game over.
                GameOver();
            }
        }

        public override void FixedUpdate()
        {
            if (paused)
            {
                return;
            }

            // The world is stepped first, and then this state reacts to the state the world ends
            // in.
            World.FixedUpdate();

            switch (World.State)
            {
                case WorldState.GameOver:
                    GameOver();
                    break;
                case WorldState.Victory:
                    Victory();
                    break;
                default:
                    break;
            }
        }

        protected override void BindViewModel(GameplayView view)
        {
            view.ViewModel = this;
        }

        private void Victory()
        {
            RockcrashAnalytics.LevelFinished(World.LevelData, Attempt, World.Stats.TimeRemaining);

            // Creates the world's and level's records when missing, e.g. for a level tested from
            // the editor, so the lookup below finds the world.
            var levelProgress = GameData.GetLevelProgress(World.LevelData.WorldName, World.LevelData.LevelName);

            var worldProgress = Persistent.Worlds.First(w => w.WorldName == World.LevelData.WorldName);

            // Counted before this level is marked complete, so the later count can tell whether
            // this win is the one that finished the world.
            int wasCount = worldProgress.Levels.Where(l => l.Complete).Count();

            var allMetObjectives = ObjectiveUtil.GetMetObjectives(World.LevelData, World.Stats);
            // Except keeps only objectives not already recorded, and drops repeats, so only
            // first-time objectives are stored and later shown as just met.
            var justMetObjectives = allMetObjectives.Except(levelProgress.MetObjectives).ToList();
            levelProgress.MetObjectives.AddRange(justMetObjectives);
            levelProgress.Complete = true;

            // Keeps whichever is better of the stored best and this run, as decided by GetBest.
            levelProgress.BestStats = StatCollection.GetBest(levelProgress.BestStats, World.Stats);

            Persistent.Save();

            UpdateAchievements();

            int nowCount = worldProgress.Levels.Where(l => l.Complete).Count();

            // The world-complete screen shows only when every level is complete and this win
            // raised the count. With 5 levels and 4 complete before, the counts are 4 and then 5,
            // so it shows. Replaying a finished world gives 5 and 5, so the victory screen shows
            // instead.
            if (nowCount == worldProgress.Levels.Count && nowCount > wasCount)
            {
                ChangeState(new WorldCompleteState(World.LevelData.WorldName));
            }
            else
            {
                ChangeState(new MultiVictoryState(World.LevelData, World.Stats, justMetObjectives, Attempt));
            }
        }

        private void UpdateAchievements()
        {
            var progress = Persistent.Progress;

            // Running totals across all levels add this run's counts.
            progress.GemsCollected += World.Stats.GemsCollected;
            progress.BouldersPushed += World.Stats.BouldersPushed;
            progress.MonstersKilled += World.Stats.MonstersKilled;
            // The level is stored as world and level name joined by a dash, for example "Easy-3";
            // GameOver empties the whole set.
            progress.DeathlessLevels.Add(World.LevelData.WorldName + "-" + World.LevelData.LevelName);
            progress.LastTimeRemaining = World.Stats.TimeRemaining;

            // Stars are recomputed from every level's TierPoints rather than incremented, so the
            // total follows the saved level records.
            var starsCollected = 0;

            foreach (var w in Persistent.Worlds)
            {
                foreach (var lev in w.Levels)
                {
                    starsCollected += lev.TierPoints;
                }
            }

            // Keys and other collected items go to separate sets, stored by enum name; for
            // example, RedKey is stored as "RedKey".
            foreach (var c in World.Stats.ProgressCollectedItems)
            {
                if (IsKey(c))
                {
                    progress.ColorsOfCollectedKeys.Add(c.ToString());
                }
                else
                {
                    progress.CollectableItemsCollected.Add(c.ToString());
                }
            }

            Persistent.Progress.StarsCollected = starsCollected;
            Persistent.Save();

            // Runs after the updated counters have been saved.
            AchievementManager.CheckAchievements();
        }

        private void GameOver()
        {
            RockcrashAnalytics.LevelFailed(World.LevelData, RockcrashAnalytics.LevelFailedReason.Timeout);

            // Any loss empties the deathless set, which Victory fills one level at a time.
            Persistent.Progress.DeathlessLevels.Clear();
            Persistent.Save();
            
            ChangeState(new GameOverState(World.LevelData, Attempt));
        }

        private Direction GetKeyDirection()
        {
            // Keys are checked in W, S, A, D order, so with W and D both held the result is North.
            if (SpecialInput.IsKeyHeld(KeyCode.W))
            {
                return Direction.North;
            }

            if (SpecialInput.IsKeyHeld(KeyCode.S))
            {
                return Direction.South;
            }

            if (SpecialInput.IsKeyHeld(KeyCode.A))
            {
                return Direction.West;
            }

            if (SpecialInput.IsKeyHeld(KeyCode.D))
            {
                return Direction.East;
            }

            return Direction.None;
        }

        /// <summary>
        /// Only the red, blue and green keys count as keys; every other actor type goes to the
        /// collectable items set.
        /// </summary>
        internal static bool IsKey(Data.Actors.ActorType a)
        {
            return a == Data.Actors.ActorType.RedKey ||
                   a == Data.Actors.ActorType.BlueKey ||
                   a == Data.Actors.ActorType.GreenKey;
        }


    }
}
