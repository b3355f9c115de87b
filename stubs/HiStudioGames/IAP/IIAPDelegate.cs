// Stands in for the HiStudioGames SDK: the game's side of the store, told what a restore found.
namespace HiStudioGames.IAP
{
    public interface IIAPDelegate
    {
        void OnRestoreArrived(RestoreData restoreData);
    }
}
