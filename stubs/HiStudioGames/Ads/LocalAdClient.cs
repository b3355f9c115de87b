// Stands in for the HiStudioGames SDK: an ad network whose ads play at once and report a finished view.
using System;

namespace HiStudioGames.Ads
{
    public class LocalAdClient : IAdClient
    {
        /// <summary>
        /// Height of the banner while it is shown.
        /// </summary>
        private const float Height = 150f;

        private bool bannerShown;

        public bool IsRewardVideoLoaded { get; private set; }

        public float BannerHeight { get { return bannerShown ? Height : 0f; } }

        public void LoadRewardVideo()
        {
            IsRewardVideoLoaded = true;
        }

        public void ShowRewardVideo(Action<RewardVideoStatus> callback)
        {
            Console.WriteLine("[Ads] reward video watched");
            callback(RewardVideoStatus.COMPLETE);
        }

        public void ShowInterstitial(Action<InterstitialStatus> callback)
        {
            Console.WriteLine("[Ads] interstitial shown");
            callback(InterstitialStatus.SHOWED);
        }

        public void ShowBanner(BannerPosition position)
        {
            if (!bannerShown)
                Console.WriteLine("[Ads] banner shown at " + position);
            bannerShown = true;
        }

        public void HideBanner()
        {
            if (bannerShown)
                Console.WriteLine("[Ads] banner hidden");
            bannerShown = false;
        }
    }
}
