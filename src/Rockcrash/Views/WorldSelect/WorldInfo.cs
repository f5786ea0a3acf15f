/*
 * Name and star progress for one world shown on a world-select button.
 */
namespace PelroNia.Rockcrash.Views.WorldSelect
{
    public class WorldInfo
    {
        public string Name { get; set; }
        public int CollectedStars { get; set; }
        public int TotalStars { get; set; }
    }
}
