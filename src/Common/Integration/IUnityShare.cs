/*
 * Contract for sharing text, or a file given by path, with a subject.
 */
namespace PelroNia.Common.Integration
{
    public interface IUnityShare
    {
        void ShareText(string subject, string text);

        void ShareFile(string subject, string text, string path);
    }
}
