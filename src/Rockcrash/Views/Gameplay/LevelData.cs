/*
 * Holds one level's world and level name, its encoded data, gem requirement and time limit, and
 * its objectives, which default to collecting at least 1, 2 and 3 gems.
 */
using PelroNia.Rockcrash.Data;

namespace PelroNia.Rockcrash.Views.Gameplay
{
    public class LevelData
    {
        public string WorldName { get; set; } = string.Empty;

        public string LevelName { get; set; } = string.Empty;

        public string Data { get; set; } = string.Empty;

        public int GemsRequired { get; set; }

        public float TimeAllowed { get; set; }

        /// <summary>
        /// A new array each time, so every level without its own objectives has its own copy.
        /// </summary>
        private static ObjectiveData[] DefaultObjectives => new[]
        {
            new ObjectiveData
            {
                Type = ObjectiveType.MinGemsCollected,
                Target = 1
            },
            new ObjectiveData
            {
                Type = ObjectiveType.MinGemsCollected,
                Target = 2
            },
            new ObjectiveData
            {
                Type = ObjectiveType.MinGemsCollected,
                Target = 3
            }
        };

        /// <summary>
        /// Each new instance takes a fresh default array from the getter; assigning through the
        /// setter replaces it.
        /// </summary>
        public ObjectiveData[] Objectives { get; set; } = DefaultObjectives;
    }
}
