/*
 * Holds one shared square transition and one shared strip transition, built by static
 * initializers.
 */
namespace PelroNia.Rockcrash.Views.Transition
{
    public static class TransitionManager
    {
        public static SquareTransitionController Squares { get; } = new SquareTransitionController();
        public static StripTransitionController Strips { get; } = new StripTransitionController();
    }
}
