/*
 * Decides when reward videos, interstitials and banners may show and shows them through
 * AdsService. It combines cooldowns, a daily reward-video cap kept in PlayerPrefs, an ad-removal
 * item count and a per-type start level. Init must be called first: it sets all three last-event
 * times to now, so each cooldown starts full, and it initializes AdsService with the client. The
 * full-screen show methods hide a visible banner and restore it in their callback, using the
 * shared IsBannerShow and BannerType state.
 */
using System;
using System.Globalization;
using BrivaRix.Common.Enum;
using HiStudioGames.Ads;
using HiStudioGames.App;
using UnityEngine;
using BrivaRix.NorteFen.Controller;

namespace BrivaRix.NorteFen
{
    /// <summary>
    /// 广告控制器
    /// </summary>
    sealed class AdsController
    {
        private DateTime lastRVOpenTime;
        private DateTime lastStaticOpenTime;
        private DateTime lastBannerHiddenTime;

        private int initRVCD;
        private int initStaticCD;
        private int initBannerCD;

        /// <summary>
        /// 视频广告播放冷却时间
        /// </summary>
        internal int RewardVideoCD { get { return (int)(this.initRVCD - Math.Ceiling((DateTime.Now - lastRVOpenTime).TotalSeconds)); } }
        /// <summary>
        /// 插屏广告播放冷却时间
        /// </summary>
        internal int StaticCD { get { return (int)(this.initStaticCD - Math.Ceiling((DateTime.Now - lastStaticOpenTime).TotalSeconds)); } }
        /// <summary>
        /// Banner广告冷却时间
        /// </summary>
        internal int BannerCD { get { return (int)(this.initBannerCD - Math.Ceiling((DateTime.Now - lastBannerHiddenTime).TotalSeconds)); } }
        /// <summary>
        /// 今天已看完的视频广告次数
        /// </summary>
        internal int TodayRVCount { get { return PlayerPrefs.GetString("RVShowDay") == DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture) ? PlayerPrefs.GetInt("RVShowCount") : 0; } }
        /// <summary>
        /// Banner广告显示状态
        /// </summary>
        internal bool IsBannerShow { get; private set; }
        /// <summary>
        /// Banner开销位置
        /// </summary>
        internal BannerPosition BannerType { get; private set; }

        /// <summary>
        /// UI层隐藏Banner(大厂要求满足页面隐藏Banner自动隐藏)
        /// </summary>
        internal bool UIHideBanner { get; set; }

        private GameController gameController;
        public AdsController() { }

        internal void Init(GameController gameController, IAdClient adClient, int initRVCD, int initStaticCD, int initBannerCD)
        {
            this.gameController = gameController;
            // 广告CD初始化
            this.initRVCD = initRVCD;
            this.initStaticCD = initStaticCD;
            this.initBannerCD = initBannerCD;
            // Starting the clocks at now blocks each ad type for its full cooldown after Init; for
            // example, a 60 second interstitial cooldown means no interstitial in the first
            // minute.
            lastStaticOpenTime = DateTime.Now;
            lastBannerHiddenTime = DateTime.Now;
            lastRVOpenTime = DateTime.Now;
            AdsService.Init(adClient);
        }

        /// <summary>
        /// 是否可以播放插屏广告
        /// </summary>
        internal bool IsInterstitialAvailable
        {
            get
            {
                // Owning any of the IAPAD item blocks interstitials, as does a configured start
                // level above the player's highest level.
                if (this.StaticCD <= 0
                    && this.gameController.ItemDB[ItemIDType.IAPAD] <= 0
                    && this.gameController.GetAdConfig(AdsType.Insert).StartLevelId <= this.gameController.MaxLevelId)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        ///是否可以播放视频广告
        /// </summary>
        internal bool IsRewardVideoAvailable
        {
            get
            {
                // Unlike interstitials and banners, reward videos ignore the IAPAD item. They
                // require a loaded video, an expired cooldown, fewer views today than
                // DailyAdRShowMaxLimit and a reached start level.
                if (AdsService.IsRewardVideoAvailable()
                    && this.RewardVideoCD <= 0
                    && this.TodayRVCount < this.gameController.AppParamsController.DailyAdRShowMaxLimit
                    && this.gameController.GetAdConfig(AdsType.Reward).StartLevelId <= this.gameController.MaxLevelId)
                    return true;
                else
                    return false;
            }
        }
        /// <summary>
        /// 是否可以显示Banner广告
        /// </summary>
        internal bool IsBannerAvailable
        {
            get
            {
                // No cooldown is checked here; BannerCD is exposed separately. The UIHideBanner
                // flag and the WAP channel both block the banner.
                if (this.gameController.ItemDB[ItemIDType.IAPAD] <= 0
                    && this.gameController.GetAdConfig(AdsType.Banner).StartLevelId <= this.gameController.MaxLevelId
                    && !this.UIHideBanner
                    && AppService.DistChannels != HiStudioGames.Common.DistChannels.WAP)
                    return true;
                else
                    return false;
            }
        }
        /// <summary>
        /// 显示Banner广告
        /// </summary>
        internal void ShowBanner(BannerPosition bannerType)
        {
            this.IsBannerShow = true;
            this.BannerType = bannerType;
            AdsService.ShowBanner(bannerType);
        }
        /// <summary>
        /// 隐藏Banner
        /// </summary>
        internal void HideBanner()
        {
            // Recording the hide time starts the BannerCD countdown.
            this.IsBannerShow = false;
            this.lastBannerHiddenTime = DateTime.Now;
            AdsService.HideBanner();
        }

        /// <summary>
        /// 显示插屏广告
        /// </summary>
        /// <param name="callback"></param>
        internal void ShowInterstitial(Action<InterstitialStatus> callback)
        {
            // Only the native banner is hidden, and IsBannerShow stays true so the callback can
            // bring the banner back.
            if (this.IsBannerShow)
                AdsService.HideBanner();

            // The interstitial cooldown restarts when the ad is requested, whatever status it
            // later reports.
            this.lastStaticOpenTime = DateTime.Now;
            AdsService.ShowInterstitial((interstitialStatus) => {
                callback(interstitialStatus);
                // 回调后显示banner
                if (this.IsBannerShow)
                    AdsService.ShowBanner(this.BannerType);
            });
        }
        /// <summary>
        /// 显示视频广告
        /// </summary>
        /// <param name="callback"></param>
        internal void ShowRewardVideo(Action<RewardVideoStatus> callback)
        {
            if (this.IsBannerShow)
                AdsService.HideBanner();
            AdsService.ShowRewardVideo((rewardVideoStatus) => {
                if (rewardVideoStatus == RewardVideoStatus.Completed)
                {
                    // Only a completed video restarts the cooldown and counts toward the daily
                    // cap. If the stored day is yesterday, TodayRVCount reads 0, so 1 is written
                    // together with today's date.
                    this.lastRVOpenTime = DateTime.Now;
                    PlayerPrefs.SetInt("RVShowCount", this.TodayRVCount + 1);
                    PlayerPrefs.SetString("RVShowDay", DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
                }
                // The caller's callback runs before the banner is restored.
                callback(rewardVideoStatus);
                // 回调后显示banner
                if (this.IsBannerShow)
                    AdsService.ShowBanner(this.BannerType);
            });
        }
    }
}
