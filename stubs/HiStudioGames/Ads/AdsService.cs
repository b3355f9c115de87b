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
            if (client != null)
                client.LoadRewardVideo();
        }

        public static bool IsRewardVideoAvailable()
        {
            return client != null && client.IsRewardVideoLoaded;
        }

        /// <summary>
        /// Height of the shown banner, 0 while none is shown.
        /// </summary>
        public static float BannerHeight { get { return client != null ? client.BannerHeight : 0f; } }

        public static void ShowBanner(BannerPosition position)
        {
            if (client != null)
                client.ShowBanner(position);
        }

        public static void HideBanner()
        {
            if (client != null)
                client.HideBanner();
        }

        public static void ShowInterstitial(Action<InterstitialStatus> callback)
        {
            if (client != null)
                client.ShowInterstitial(callback);
        }

        public static void ShowRewardVideo(Action<RewardVideoStatus> callback)
        {
            if (client != null)
                client.ShowRewardVideo(callback);
            else
                callback?.Invoke(RewardVideoStatus.NOT_AVAILABLE);
        }
    }
}
