/*
 * Links configured purchasable worlds to an in-app store reached through the statically imported
 * Store. Initialize registers one product per purchasable world, and when the store reports
 * success, each already-owned product id is unlocked. PurchaseWorld buys one world and unlocks it
 * on success. Unlocked worlds are kept as lowercase names in PurchasedWorlds, which
 * WorldConfiguration.Locked reads.
 */
using PelroNia.Rockcrash.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using static PelroNia.Common.Integration.UnityInterop;

namespace PelroNia.Rockcrash.Monetization
{
    public class RockcrashStore
    {
        private const string ProductIdPrefix = "com.pelronia.rockcrash";

        public List<string> PurchasedWorlds { get; } = new List<string>();

        public void Initialize()
        {
            Store.InitializeStore(GetProductDefinitions(), OnInitializationSuccess, OnInitializationFailed);
        }
        
        /// <summary>
        /// The local functions capture worldName, so the success path unlocks the requested world,
        /// and it does so before onSuccess runs so callers already see it unlocked.
        /// </summary>
        public void PurchaseWorld(string worldName, Action onSuccess, Action<string> onFailure)
        {
            string productId = GetWorldProductId(worldName);
            Store.Purchase(productId, PurchaseSuccess, PurchaseFailure);
            void PurchaseSuccess()
            {
                UnlockWorld(worldName);
                onSuccess?.Invoke();
            }
            void PurchaseFailure(string reason)
            {
                onFailure?.Invoke(reason);
            }
        }

        private void OnInitializationSuccess()
        {
            foreach (string productId in Store.PurchasedProductIds)
            {
                UnlockProduct(productId);
            }
        }

        private void OnInitializationFailed(string reason)
        {
        }

        /// <summary>
        /// Lazily yields one product id per world whose configuration marks it purchasable.
        /// </summary>
        private IEnumerable<(string, bool)> GetProductDefinitions()
        {
            foreach (var wc in GameData.Configuration.Worlds.Where(w => w.Purchasable))
            {
                yield return (GetWorldProductId(wc.WorldName), false);
            }
        }

        /// <summary>
        /// Lowercased, e.g. world "Desert" becomes "com.pelronia.rockcrash.worldpack_desert".
        /// </summary>
        private string GetWorldProductId(string worldName) => $"{ProductIdPrefix}.worldpack_{worldName.ToLower()}";

        /// <summary>
        /// Any owned product, world pack or not, sets AdManager.AdsDisabled. The world name is the
        /// text after the first underscore, e.g. com.pelronia.rockcrash.worldpack_desert gives
        /// desert.
        /// </summary>
        private void UnlockProduct(string productId)
        {
            AdManager.AdsDisabled = true;
            if (productId.StartsWith($"{ProductIdPrefix}.worldpack_"))
            {
                string worldName = productId.Split('_')[1];
                UnlockWorld(worldName);
            }
        }

        private void UnlockWorld(string worldName)
        {
            PurchasedWorlds.Add(worldName.ToLower());
        }
    }
}
