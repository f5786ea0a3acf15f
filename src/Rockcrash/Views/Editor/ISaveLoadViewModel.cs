/*
 * Contract for saving and loading by file name, exposing the current path, filter and file name.
 * Also defines Side, an enum of four edges.
 */
namespace PelroNia.Rockcrash.Views.Editor
{
    public interface ISaveLoadViewModel
    {
        string CurrentPath { get; }
        string Filter { get; }
        string FileName { get; }

        void Save(string fileName);
        void Load(string fileName);
    }

    public enum Side
    {
        Top,
        Bottom,
        Left,
        Right
    }
}
