// Stand-ins of the platform services that the game's UnityInterop is handed (ads and analytics
// bridge, store, share, social sign-in and achievements, notifications). Each prints what it is asked.
using System;
using System.Collections.Generic;
using System.Linq;
using PelroNia.Common.Integration;
using UnityEngine;
using static PelroNia.Common.Integration.UnityInterop;

namespace Player
{
    /// <summary>Adverts last AdvertSeconds of game time; analytics events are printed.</summary>
    public class BridgeStandIn : IUnityBridge
    {
        public const float AdvertSeconds = 2f;
        private readonly List<(float end, Action done)> running = new List<(float, Action)>();

        public void ShowAdvert(AdType adType, Action onComplete)
        {
            Engine.Record($"ads: showing a {adType} advert");
            running.Add((Time.time + AdvertSeconds, onComplete));
        }

        /// <summary>Ends the adverts whose time is up; the host calls it every frame.</summary>
        public void Tick()
        {
            foreach (var advert in running.Where(a => Time.time >= a.end).ToList())
            {
                running.Remove(advert);
                Engine.Record("ads: advert ended");
                advert.done();
            }
        }

        public void GenerateAnalyticsEvent(string eventName, params (string name, object value)[] args)
        {
            Engine.Record($"analytics: {eventName} {string.Join(", ", args.Select(a => $"{a.name}={a.value}"))}");
        }
    }

    /// <summary>Answers every purchase unpaid; only a test's own call to MarkBought adds a product.</summary>
    public class StoreStandIn : IUnityStore
    {
        private readonly List<string> purchased = new List<string>();

        public bool Initialized { get; private set; }
        public IEnumerable<string> PurchasedProductIds => purchased;

        public void MarkBought(string productId) => purchased.Add(productId);

        public void InitializeStore(IEnumerable<(string Id, bool Consumable)> products, Action onInitializationSuccess, Action<string> onInitializationFailed)
        {
            Engine.Record($"store: initialised with {string.Join(", ", products.Select(p => p.Id))}");
            Initialized = true;
            onInitializationSuccess();
        }

        public void Purchase(string productId, Action onPurchaseSuccess, Action<string> onPurchaseFailed)
        {
            Engine.Record($"store: purchase of {productId} asked; not paid");
            onPurchaseFailed("Payment not made");
        }
    }

    public class ShareStandIn : IUnityShare
    {
        public void ShareText(string subject, string text) => Engine.Record($"share: \"{subject}\" \"{text}\"");

        public void ShareFile(string subject, string text, string path) => Engine.Record($"share: \"{subject}\" \"{text}\" {path}");
    }

    /// <summary>Signs in when asked; the platform is neither Android nor iOS.</summary>
    public class SocialStandIn : IUnitySocial
    {
        public Platform Platform => Platform.Other;
        public bool Authenticated { get; private set; }

        public void Authenticate(Action<bool> result)
        {
            Authenticated = true;
            Engine.Record("social: signed in");
            result(true);
        }

        public void ReportAchievement(string achievementId, double pctComplete) => Engine.Record($"social: achievement {achievementId} reported at {pctComplete}%");
    }

    public class NotificationsStandIn : IUnityNotifications
    {
        public void ScheduleNotification(string title, string text, string smallIconName, string largeIconName, TimeSpan afterInterval)
        {
            Engine.Record($"notifications: \"{title}: {text}\" scheduled in {afterInterval.TotalDays} days");
        }

        public void CancelNotifications() => Engine.Record("notifications: all cancelled");
    }
}
