// Stands in for the HiStudioGames SDK: the game's side of the store, told what arrives.
namespace HiStudioGames.IAP
{
    public interface IIAPDelegate
    {
        void OnPurchaseArrived(string iapKey);
        void OnQueryInventoryBegin();
        void OnQueryInventoryEnd(int purchaseCount);
        void OnRestoreArrived(RestoreData restoreData);
    }
}
