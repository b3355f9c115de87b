/*
 * Creates and wires the game's controllers at startup and serves as the facade for items, levels,
 * ads, notifications and saving. The order in Init matters. Resources and app parameters load
 * first, because item counts, prices and ad cooldowns come from the parameters. gameViewController
 * must be assigned before ResetBanner, which calls it. Only then is StartUI shown. Progress is
 * kept in PlayerPrefs under three keys: item counts as JSON, the furthest level as an int, and the
 * play data as a string.
 */
using System;
using System.Collections.Generic;
using BrivaRix.Analytics;
using BrivaRix.Common.Enum;
using BrivaRix.Common.Interface;
using BrivaRix.NorteFen.View;
using HiStudioGames.Ads;
using Newtonsoft.Json;
using UnityEngine;

namespace BrivaRix.NorteFen.Controller
{
	/// <summary>
	/// 游戏总控制器：创建并初始化各个控制器
	/// </summary>
	public class GameController : IGameController
	{
		#region 变量

		private const string ITEM_DB_KEY = "ItemDB";
		private const string MAX_LEVEL_KEY = "MaxLevelId";
		private const string PLAY_DATA_KEY = "PlayData";

		internal AppParamsController AppParamsController { get; private set; }
		internal IAPController IAPController { get; private set; }
		internal RewardController RewardController { get; private set; }
		internal PlayController PlayController { get; private set; }
		private EconomyController economyController;
		private AdsController adsController;
		private NotificationController notificationController;
		private GameViewController gameViewController;

		#endregion

		#region Interface

		public void Init()
		{
			ResourceManager.Init();

			AppParamsController = new AppParamsController();
			AppParamsController.Init();

			// The counts come from the parameters' item list on a first run and from the save
			// after; prices always come from the parameters.
			Dictionary<ItemIDType, int> itemDB = new Dictionary<ItemIDType, int>();
			Dictionary<ItemIDType, int> itemCostDB = new Dictionary<ItemIDType, int>();
			// Every ItemIDType starts at 0, so an item missing from both the config and the save
			// still has an entry.
			foreach (ItemIDType itemType in Enum.GetValues(typeof(ItemIDType)))
				itemDB[itemType] = 0;
			if (AppParamsController.GameItemConfigList != null)
			{
				foreach (AppParamsController.GameItemConfig item in AppParamsController.GameItemConfigList)
				{
					// The configured start count replaces the zero. itemCostDB gets entries only
					// for configured items.
					itemDB[item.ItemIDType] = item.InitialCount;
					itemCostDB[item.ItemIDType] = item.initialPrice;
				}
			}
			if (PlayerPrefs.HasKey(ITEM_DB_KEY))
			{
				// Saved counts override configured ones; for example, a configured GOLD of 100
				// with a saved GOLD of 40 gives 40.
				foreach (var item in JsonConvert.DeserializeObject<Dictionary<ItemIDType, int>>(PlayerPrefs.GetString(ITEM_DB_KEY)))
					itemDB[item.Key] = item.Value;
			}
			economyController = new EconomyController();
			economyController.Init(itemDB, itemCostDB);
			// MaxLevelId falls back to 1 when nothing is stored, so a first run starts at level 1.
			CurrentLevelId = MaxLevelId;

			adsController = new AdsController();
			// The cooldowns come from the parameters' ad configs, so this must follow
			// AppParamsController.Init.
			adsController.Init(this, new LocalAdClient(), GetAdConfig(AdsType.Reward).Cd, GetAdConfig(AdsType.Insert).Cd, GetAdConfig(AdsType.Banner).Cd);

			IAPController = new IAPController();
			IAPController.Init(this);

			notificationController = new NotificationController();
			notificationController.Init(this);

			RewardController = new RewardController();
			RewardController.Init(this);

			LevelShowController.Instance.Init();

			PlayController = new PlayController(PlayViewController.Instance);
			PlayController.Init(this);

			gameViewController = GameViewController.Instance;
			// Must come before ResetBanner, which reports the banner state through
			// gameViewController.
			gameViewController.Init(this);
			ResetBanner();
			gameViewController.Show(nameof(StartUI));
		}

		public void Save()
		{
			// Writes the item counts, lets PlayController write its own data, then flushes
			// PlayerPrefs once.
			PlayerPrefs.SetString(ITEM_DB_KEY, JsonConvert.SerializeObject(ItemDB));
			PlayController.Save();
			PlayerPrefs.Save();
		}

		public bool IsNotificationEnable
		{
			get { return notificationController.IsEnable; }
			set { notificationController.IsEnable = value; }
		}

		public void ShowGameViewUI(string uiName)
		{
			gameViewController.Show(uiName);
		}

		#endregion

		#region 道具

		public Dictionary<ItemIDType, int> ItemDB { get { return economyController.ItemDB; } }

		public void AddItem(ItemIDType itemType, int count, GTAGoldGetType getType)
		{
			economyController.AddItem(itemType, count);
			GTAController.GTAGetGoldEvent(((int)itemType).ToString(), count, getType);
		}

		public int ItemCount(ItemIDType itemType)
		{
			return economyController.ItemCount(itemType);
		}

		public int ItemCost(ItemIDType itemType)
		{
			// The price is read from the parameters' list on each call, not from the itemCostDB
			// handed to the economy.
			return AppParamsController.GetItemPrice(AppParamsController.GameItemConfigList, itemType);
		}

		public bool UseItem(ItemIDType itemType, int count)
		{
			return economyController.UseItem(itemType, count);
		}

		public bool BuyItem(ItemIDType itemType, int count)
		{
			return economyController.BuyItem(itemType, count);
		}

		#endregion

		#region 关卡

		/// <summary>
		/// 当前关卡，启动时是最大关卡
		/// </summary>
		public int CurrentLevelId { get; internal set; }

		/// <summary>
		/// 最大解锁关卡
		/// </summary>
		public int MaxLevelId
		{
			// Read from PlayerPrefs on each access, defaulting to 1; the setter does not flush,
			// and Save does.
			get { return PlayerPrefs.GetInt(MAX_LEVEL_KEY, 1); }
			private set { PlayerPrefs.SetInt(MAX_LEVEL_KEY, value); }
		}

		/// <summary>
		/// 完成关卡：完成最大关卡时解锁下一关，当前关卡进到下一关
		/// </summary>
		public void LevelCompleted(int levelId)
		{
			// Only reaching or passing the furthest level raises it. With max 5, completing 5
			// gives max 6 and current 6, while replaying 3 keeps max 5 and sets current to 4.
			if (levelId >= MaxLevelId)
			{
				MaxLevelId = levelId + 1;
				// Banner的开始关卡可能已到
				ResetBanner();
			}
			CurrentLevelId = levelId + 1;
		}

		public LevelData GetLevel(int levelId)
		{
			return new LevelData { LevelId = levelId };
		}

		/// <summary>
		/// 关卡所在的章节
		/// </summary>
		public ChapterBaseInfo GetChapter(LevelData levelData)
		{
			LevelShowController levelShowController = LevelShowController.Instance;
			// Two lookups map the level to its chapter key, then to the chapter; an unmapped level
			// throws KeyNotFoundException.
			return levelShowController.ChapterLibrary[levelShowController.LevelToChapterInfo[levelData.LevelId]];
		}

		public string GetPlayData()
		{
			// Returns an empty string when no play data has been stored.
			return PlayerPrefs.GetString(PLAY_DATA_KEY, string.Empty);
		}

		public void SavePlayData(string data)
		{
			PlayerPrefs.SetString(PLAY_DATA_KEY, data);
		}

		#endregion

		#region 广告

		public float BannerHeight { get { return AdsService.BannerHeight; } }

		public int GetRewardAdRewardCount { get { return AppParamsController.AdRewardGoldCount; } }

		public BannerPosition BannerType { get { return adsController.BannerType; } }

		public bool IsBannerShow { get { return adsController.IsBannerShow; } }

		internal AppParamsController.GameAdConfig GetAdConfig(AdsType adsType)
		{
			return AppParamsController.GetGameAdConfig(AppParamsController.GameAdConfigList, adsType);
		}

		/// <summary>
		/// 按当前状态显示或隐藏Banner，并通知界面
		/// </summary>
		public void ResetBanner()
		{
			// If a banner is available, it is shown at the bottom; otherwise it is hidden only if
			// it is showing. In every case the resulting state is then sent to the view.
			if (adsController.IsBannerAvailable)
				adsController.ShowBanner(BannerPosition.BOTTOM);
			else if (adsController.IsBannerShow)
				adsController.HideBanner();
			gameViewController.SetBanner(adsController.IsBannerShow, adsController.BannerType, BannerHeight);
		}

		public bool IsRewardVideoAvailable()
		{
			return adsController.IsRewardVideoAvailable;
		}

		public void ShowRewardVideo(Action<RewardVideoStatus> callback)
		{
			adsController.ShowRewardVideo(callback);
		}

		public bool IsInterstitialAvailable()
		{
			return adsController.IsInterstitialAvailable;
		}

		public void ShowInterstitial(Action<InterstitialStatus> callback)
		{
			adsController.ShowInterstitial(callback);
		}

		#endregion
	}
}
