using System;
using UnityEngine;

namespace PelroNia.Rockcrash.Views.Notebook
{
    public class StatCollection : IStatCollection
    {
        #region IStatCollection

        public float TimeTaken { get; set; }
        public int GemsCollected { get; set; }
        public int MonstersKilled { get; set; }
        public int StepsTaken { get; set; }
        public int BouldersPushed { get; set; }

        #endregion
        
        public StatCollection()
        {
        }

        public StatCollection(IStatCollection source)
        {
            TimeTaken = source.TimeTaken;
            GemsCollected = source.GemsCollected;
            MonstersKilled = source.MonstersKilled;
            StepsTaken = source.StepsTaken;
            BouldersPushed = source.BouldersPushed;
        }

        /// <summary>
        /// Merges two stat sets field by field, keeping the better value of each: less time, steps
        /// and pushes, more gems and kills.
        /// </summary>
        public static StatCollection GetBest(IStatCollection lhs, IStatCollection rhs)
        {
            // A zero time or step count in lhs counts as unset, so rhs wins; without this a first
            // run would keep 0 as the best. Pushes follow the step count, as a run with 0 pushes
            // may still be the best.
            return new StatCollection
            {
                TimeTaken = lhs.TimeTaken == default ? rhs.TimeTaken : Mathf.Min(lhs.TimeTaken, rhs.TimeTaken),
                GemsCollected = Math.Max(lhs.GemsCollected, rhs.GemsCollected),
                MonstersKilled = Math.Max(lhs.MonstersKilled, rhs.MonstersKilled),
                BouldersPushed = lhs.StepsTaken == default ? rhs.BouldersPushed : Math.Min(lhs.BouldersPushed, rhs.BouldersPushed),
                StepsTaken = lhs.StepsTaken == default ? rhs.StepsTaken : Math.Min(lhs.StepsTaken, rhs.StepsTaken)
            };
        }
    }
}
