/*
 * World-select contract: a list of worlds, selecting one by name, and going back.
 */
using System.Collections.Generic;


namespace PelroNia.Rockcrash.Views.WorldSelect
{
    public interface IWorldSelectViewModel
    {
        IList<WorldInfo> Worlds { get; }
        void SelectWorld(string worldName);
        void Back();
    }
}
