/*
 * Achievement check contract: an id plus whether its condition is met, alongside the kinds of
 * check that exist.
 */
namespace PelroNia.Rockcrash.Proto.Social
{
    public interface IAchievementCheck
    {
        int Id { get; }
        bool Met { get; }
    }

    public enum CheckType
    {
        GemsCollected,
        BouldersPushed,
        MonstersKilled,
        StarsCollected,
        CollectThreeStars,
        CollectAllThreeStars,
        CompleteAnyWorld,
        CompleteAllWorlds,
        TotalMinutesPlayed,
        DeathlessLevels,
        MaxTimeRemaining,
        CollectKeys,
        HasShared,
        /// <summary>
        /// The members above take the implicit values 0 (GemsCollected) to 12 (HasShared), so the
        /// explicit 13 continues that sequence.
        /// </summary>
        CollectibleCount = 13
    }
}
