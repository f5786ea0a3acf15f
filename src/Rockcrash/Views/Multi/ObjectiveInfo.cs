/*
 * Holds one objective's text and state. The only constructor sets both, overwriting the initial
 * values.
 */
namespace PelroNia.Rockcrash.Views.Multi
{
    public class ObjectiveInfo : IObjectiveInfo
    {
        public string Description { get; set; } = string.Empty;
        public ObjectiveState State { get; set; } = ObjectiveState.NotMet;

        public ObjectiveInfo(string description, ObjectiveState state)
        {
            Description = description;
            State = state;
        }
    }
}
