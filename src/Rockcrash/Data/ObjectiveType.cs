/*
 * Kinds of level objective, with explicit values 0 to 6 so each number stays fixed to its meaning.
 */
namespace PelroNia.Rockcrash.Data
{
    public enum ObjectiveType
    {
        CompleteLevel = 0,
        MinGemsCollected = 1,
        MinMonstersKilled = 2,
        MaxMonstersKilled = 3,
        MaxTimeTaken = 4,
        MaxBouldersMoved = 5,
        MaxStepsTaken = 6,
    }
}
