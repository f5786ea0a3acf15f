/*
 * Read-only play statistics, with enums for which set of figures (This, Best or Global) and which
 * statistic.
 */
namespace PelroNia.Rockcrash.Views.Notebook
{
    public interface IStatCollection
    {
        float TimeTaken { get; }
        int GemsCollected { get; }
        int MonstersKilled { get; }
        int StepsTaken { get; }
        int BouldersPushed { get; }
    }

    public enum StatCategory
    {
        This,
        Best,
        Global,
    }

    /// <summary>
    /// Each member corresponds one-to-one, in the same order, to a property of IStatCollection.
    /// </summary>
    public enum StatType
    {
        TimeTaken,
        GemsCollected,
        MonstersKilled,
        StepsTaken,
        BouldersPushed,
    }
}
