/*
 * Display data for one level button: its name, stars earned and whether it can be picked.
 */
namespace PelroNia.Rockcrash.Views.Level
{
    public class LevelInfo
    {
        public string Name { get; set; }
        public int StarCount { get; set; }
        public bool Unlocked { get; set; }
    }
}
