// Stands in for the HiStudioGames SDK: one product of the IAP catalogue (Resources/IAPCatalog.json).
namespace HiStudioGames.IAP
{
    public class IAPInfoResource
    {
        public string iap_key;
        /// <summary>
        /// The game's own description of the product, '_'-separated.
        /// </summary>
        public string var_name;
        public int is_removeads;
        public string localized_price;
    }
}
