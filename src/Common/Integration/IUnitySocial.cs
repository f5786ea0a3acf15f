/*
 * Contract for a social platform: authentication reported through a success flag callback, plus
 * achievement progress reporting.
 */
namespace PelroNia.Common.Integration
{
    using System;
    using static UnityInterop;

    public interface IUnitySocial
    {
        Platform Platform { get; }

        bool Authenticated { get; }

        void Authenticate(Action<bool> result);

        void ReportAchievement(string achievementId, double pctComplete);
    }
}
