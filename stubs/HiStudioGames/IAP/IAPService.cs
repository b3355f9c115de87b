// Stands in for the HiStudioGames SDK: a store that takes no payment; only a test's ApproveForTest makes a product paid.
using System;
using System.Collections.Generic;
using System.Linq;
using HiStudioGames.Utils;

namespace HiStudioGames.IAP
{
    public static class IAPService
    {
        private static IIAPDelegate iapDelegate;
        private static List<IAPInfoResource> catalogue;
        private static readonly List<string> approved = new List<string>();

        private static List<IAPInfoResource> Catalogue
        {
            get
            {
                if (catalogue == null)
                    catalogue = SdkFiles.Read<List<IAPInfoResource>>("IAPCatalog.json");
                return catalogue;
            }
        }

        /// <summary>
        /// Marks a product as paid for, so that Purchase succeeds and Restore returns it. Only tests call this.
        /// </summary>
        public static void ApproveForTest(string productKey)
        {
            if (!approved.Contains(productKey))
                approved.Add(productKey);
        }

        public static void Init(bool debug, IIAPDelegate iapDelegate)
        {
            IAPService.iapDelegate = iapDelegate;
        }

        public static List<IAPInfoResource> GetIAPInfoResource()
        {
            return new List<IAPInfoResource>(Catalogue);
        }

        public static string GetIAPLocalizedPrice(string iapKey)
        {
            return Catalogue.First(t => t.iap_key == iapKey).localized_price;
        }

        public static void Purchase(string iapKey, Action<PurchaseResult> callback, string payload)
        {
            bool paid = approved.Contains(iapKey);
            Console.WriteLine("[IAP] purchase of " + iapKey + (paid ? " paid" : " not paid"));
            callback(paid ? PurchaseResult.Success : PurchaseResult.Cancelled);
        }

        public static void Restore(Action<RestoreResult> callback)
        {
            List<string> keys = new List<string>(approved);
            RestoreResult result = keys.Count > 0 ? RestoreResult.Success : RestoreResult.NothingToRestore;
            Console.WriteLine("[IAP] restore: " + result + (keys.Count > 0 ? " " + string.Join(", ", keys) : string.Empty));
            callback(result);
            iapDelegate.OnRestoreArrived(new RestoreData { ret = result, IAPKeys = keys });
        }
    }
}
