// Stands in for the HiStudioGames SDK: the ads entry point, forwarding to the ad client given to Init.
using System;

namespace HiStudioGames.Ads
{
    public static class AdsService
    {
        private static IAdClient client;

        public static void Init(IAdClient adClient)
        {
            client = adClient;
            client.LoadRewardVideo();
        }

        public static bool IsRewardVideoAvailable()
        {
            return client.IsRewardVideoLoaded;
        }

        /// <summary>
        /// Height of the shown banner, 0 while none is shown.
        /// </summary>
        public static float BannerHeight { get { return client.BannerHeight; } }

        public static void ShowBanner(BannerPosition position)
        {
            client.ShowBanner(position);
        }

        public static void HideBanner()
        {
            client.HideBanner();
        }

        public static void ShowInterstitial(Action<InterstitialStatus> callback)
        {
            client.ShowInterstitial(callback);
        }

        public static void ShowRewardVideo(Action<RewardVideoStatus> callback)
        {
            client.ShowRewardVideo(callback);
        }
    }
}
