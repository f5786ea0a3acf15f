/*
 * Strategy that a caller asks whether an advert should be shown at this moment.
 */
using PelroNia.Rockcrash.Prototype;

namespace PelroNia.Rockcrash.Monetization
{
    public interface IAdStrategy
    {
        bool ShouldDisplayAdvertNow();
    }
}
