/*
 * Contract for an in-app store: initialization from product ids with consumable flags, and
 * purchases, each reporting success or a failure message through callbacks.
 */
namespace PelroNia.Common.Integration
{
    using System;
    using System.Collections.Generic;

    public interface IUnityStore
    {
        bool Initialized { get; }

        IEnumerable<string> PurchasedProductIds { get; }

        void InitializeStore(IEnumerable<(string Id, bool Consumable)> products, Action onInitializationSuccess, Action<string> onInitializationFailed);

        void Purchase(string productId, Action onPurchaseSuccess, Action<string> onPurchaseFailed);
    }
}
