/*
 * Level-select contract: a list of levels, selecting one by name, and going back.
 */
using System.Collections.Generic;


namespace PelroNia.Rockcrash.Views.Level
{
    public interface ILevelSelectViewModel
    {
        IList<LevelInfo> Levels { get; }
        void SelectLevel(string name);
        void Back();
    }
}
