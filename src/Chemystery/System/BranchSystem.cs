/*
 * Ticks a list of child systems as part of its own tick and destroys them along with itself.
 * Children added through AddSystem wait in a pending list and join after the current pass, so the
 * first tick they get is the next one. Children found destroyed are dropped at the end of each
 * tick. While the branch is disabled its tick does not run, so pending children do not join
 * either.
 */
using System.Collections.Generic;

namespace PelroNia.Chemystery.System
{
    public class BranchSystem : BaseSystem
    {
        private readonly List<ISystem> childSystems = new List<ISystem>();
        private readonly List<ISystem> addedSystems = new List<ISystem>();

        protected IReadOnlyList<ISystem> ChildSystems => childSystems;

        public BranchSystem()
        {
            OnVariableTick += (o, e) => HandleVariableTick();
            OnDestroy += (o, e) => HandleDestroy();
        }

        protected T AddSystem<T>(T childSystem, bool enabled = true) where T : ISystem
        {
            addedSystems.Add(childSystem);
            childSystem.Enabled = enabled;
            return childSystem;
        }

        private void HandleVariableTick()
        {
            foreach (var child in childSystems)
            {
                child.DoVariableTick();
            }

            foreach (var added in addedSystems)
            {
                childSystems.Add(added);
            }
            addedSystems.Clear();

            childSystems.RemoveAll(cs => cs.Destroyed);
        }

        private void HandleDestroy()
        {
            // Children still waiting to join are destroyed too.
            childSystems.AddRange(addedSystems);
            addedSystems.Clear();
            foreach (var child in childSystems)
            {
                child.Destroy();
            }
            childSystems.Clear();
        }
    }
}
