/*
 * Declares the game-wide services that play and UI code call: item counts, costs, use and purchase
 * keyed by ItemIDType; level progress and saved play data; and banner, rewarded-video and
 * interstitial ads.
 */
using System;
using System.Collections.Generic;
using BrivaRix.Common.Enum;
using HiStudioGames.Ads;

namespace BrivaRix.Common.Interface
{
    /// <summary>
    /// 游戏总控制器
    /// </summary>
    public interface IGameController
    {
        /// <summary>
        /// 本地推送是否开启
        /// </summary>
        bool IsNotificationEnable { get; }

        void Init();

        /// <summary>
        /// 保存道具、关卡和游戏进度
        /// </summary>
        void Save();

        #region 道具

        Dictionary<ItemIDType, int> ItemDB { get; }

        /// <summary>
        /// getType records where the coins came from, such as GTA_Free for guide rewards.
        /// </summary>
        void AddItem(ItemIDType itemType, int count, GTAGoldGetType getType);

        int ItemCount(ItemIDType itemType);

        int ItemCost(ItemIDType itemType);

        /// <summary>
        /// Success or failure comes back as the bool result.
        /// </summary>
        bool UseItem(ItemIDType itemType, int count);

        bool BuyItem(ItemIDType itemType, int count);

        #endregion

        #region 关卡

        int CurrentLevelId { get; }

        int MaxLevelId { get; }

        void LevelCompleted(int levelId);

        LevelData GetLevel(int levelId);

        ChapterBaseInfo GetChapter(LevelData levelData);

        string GetPlayData();

        void SavePlayData(string data);

        #endregion

        #region 广告

        float BannerHeight { get; }

        /// <summary>
        /// 看视频奖励的金币数
        /// </summary>
        int GetRewardAdRewardCount { get; }

        BannerPosition BannerType { get; }

        bool IsBannerShow { get; }

        void ResetBanner();

        bool IsRewardVideoAvailable();

        /// <summary>
        /// The outcome arrives through the callback rather than a return value.
        /// </summary>
        void ShowRewardVideo(Action<RewardVideoStatus> callback);

        bool IsInterstitialAvailable();

        /// <summary>
        /// The interstitial result also comes back only through its callback.
        /// </summary>
        void ShowInterstitial(Action<InterstitialStatus> callback);

        #endregion

        void ShowGameViewUI(string uiName);
    }
}
