/*
 * Decides which of a level's objectives the finishing stats satisfy. Each objective type is
 * compared against one Stats field, or against the time taken.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using PelroNia.Rockcrash.Views.Gameplay;
using PelroNia.Rockcrash.Prototype;

namespace PelroNia.Rockcrash.Data.Objective
{
    public static class ObjectiveUtil
    {
        public static IEnumerable<ObjectiveData> GetMetObjectives( LevelData levelData, Stats stats )
        {
            // For example, 120 s allowed with 45 s remaining gives 75 s taken.
            var timeTaken = levelData.TimeAllowed - stats.TimeRemaining;
            // Where is lazy, so the stats are read when the result is enumerated, not when this
            // method is called.
            return levelData.Objectives.Where( o => CheckObjective( o, stats, timeTaken ) );
        }

        private static bool CheckObjective( ObjectiveData objective, Stats stats, float timeTaken )
        {
            switch ( objective.Type )
            {
                // Always counted as met. Min targets are inclusive lower bounds and Max targets
                // are inclusive upper bounds.
                case ObjectiveType.CompleteLevel:     return true;
                case ObjectiveType.MinGemsCollected:  return stats.GemsCollected >= objective.Target;
                case ObjectiveType.MinMonstersKilled: return stats.MonstersKilled >= objective.Target;
                case ObjectiveType.MaxMonstersKilled: return stats.MonstersKilled <= objective.Target;
                case ObjectiveType.MaxTimeTaken:      return timeTaken <= objective.Target;
                case ObjectiveType.MaxBouldersMoved:  return stats.BouldersPushed <= objective.Target;
                case ObjectiveType.MaxStepsTaken:     return stats.StepsTaken <= objective.Target;
                // An unrecognised objective type is treated as not met.
                default:                              return false;
            }
        }
    }
}
