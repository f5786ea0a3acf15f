/*
 * Holds the per-run counters for a level and also serves as an IStatCollection. TimeRemaining,
 * GemsCollected and StepsTaken raise a property-changed notification on every set, while the other
 * values are plain properties that notify no one.
 */
using System.Collections.Generic;
using PelroNia.Rockcrash.Data.Actors;
using PelroNia.Rockcrash.Views.Gameplay;
using PelroNia.Rockcrash.Views.Notebook;
using UnityEngine;

namespace PelroNia.Rockcrash.Prototype
{
    public class Stats : ObservableObject, IStatCollection
    {
        private float timeRemaining;
        private int gemsCollected;
        private int stepsTaken;

        public int Attempt { get; set; }

        /// <summary>
        /// World sets this on every simulated step, so listeners get a notification each step, even
        /// while the value is held at zero.
        /// </summary>
        public float TimeRemaining
        {
            get => timeRemaining;
            set
            {
                timeRemaining = value;
                RaisePropertyChanged(nameof(TimeRemaining));
            }
        }

        public float TimeTaken { get; set; }

        public int GemsCollected
        {
            get => gemsCollected;
            set
            {
                gemsCollected = value;
                RaisePropertyChanged(nameof(GemsCollected));
            }
        }

        public int StepsTaken
        {
            get => stepsTaken;
            set
            {
                stepsTaken = value;
                RaisePropertyChanged(nameof(StepsTaken));
            }
        }

        public int MonstersKilled { get; set; }
        public int BouldersPushed { get; set; }
        public List<ActorType> ProgressCollectedItems { get; set; } = new List<ActorType>();
    }
}
