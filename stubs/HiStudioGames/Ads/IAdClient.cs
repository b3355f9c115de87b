// Stands in for the HiStudioGames SDK: the ad network that AdsService drives.
using System;

namespace HiStudioGames.Ads
{
    public interface IAdClient
    {
        void LoadRewardVideo();
        bool IsRewardVideoLoaded { get; }
        void ShowRewardVideo(Action<RewardVideoStatus> callback);
        void ShowInterstitial(Action<InterstitialStatus> callback);
        void ShowBanner(BannerPosition position);
        void HideBanner();
        float BannerHeight { get; }
    }
}
