// Stands in for the HiStudioGames SDK: the ad states reported to the game.
namespace HiStudioGames.Ads
{
    public enum BannerPosition
    {
        BOTTOM,
    }

    public enum InterstitialStatus
    {
        SHOWED,
    }

    public enum RewardVideoStatus
    {
        COMPLETE,
        Completed = COMPLETE,
        NOT_AVAILABLE,
        fail,
    }
}
