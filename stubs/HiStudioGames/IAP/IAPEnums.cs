// Stands in for the HiStudioGames SDK: the store's answers to a purchase and a restore.
namespace HiStudioGames.IAP
{
    public enum PurchaseResult
    {
        Success,
        Cancelled,
    }

    public enum RestoreResult
    {
        Success,
        NothingToRestore,
        ErrorPending,
    }
}
