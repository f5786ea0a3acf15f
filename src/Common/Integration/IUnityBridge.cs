/*
 * Contract for showing adverts with a completion callback and sending named analytics events.
 */
namespace PelroNia.Common.Integration
{
    using System;
    using static UnityInterop;

    public interface IUnityBridge
    {
        void ShowAdvert(AdType adType, Action onComplete);

        void GenerateAnalyticsEvent(string eventName, params (string name, object value)[] args);
    }
}
