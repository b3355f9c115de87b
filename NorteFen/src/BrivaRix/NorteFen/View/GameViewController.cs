/*
 * Singleton bridge between the windows and GameController. It opens, refreshes and closes windows
 * by name through HiUIManager, and forwards gameplay, reward, purchase, notification and sign-in
 * calls to the controller given to Init. Init must run before any other member, because they
 * dereference gameController. Window data is built from the name alone: the prefab path is
 * UIPrefabs/Name/Name. StartUI is a full window with freshly built StartUIData, and every other
 * name is a dialog with no data.
 */
using System;
using System.Collections.Generic;
using BrivaRix.Common.Enum;
using BrivaRix.Common.Interface;
using BrivaRix.NorteFen.Controller;
using BrivaRix.NorteFen.View.Data;
using BrivaRix.UIFramework;
using Facebook.Unity;
using HiStudioGames.Ads;
using HiStudioGames.App;
using HiStudioGames.IAP;
using HiStudioGames.Utils;
using UnityEngine;

namespace BrivaRix.NorteFen.View
{
	/// <summary>
	/// 界面总控制器：按界面名打开、刷新和关闭界面
	/// </summary>
	public class GameViewController : Singleton<GameViewController>, IGameViewController
	{
		#region 变量

		private GameController gameController;

		/// <summary>
		/// 促销界面是否已打开过
		/// </summary>
		public bool SpecialRecommendUIHasOpen { get; private set; }

		#endregion

		#region Interface

		public void Init(IGameController gameController)
		{
			// Passing any other IGameController implementation throws InvalidCastException.
			this.gameController = (GameController)gameController;
		}

		/// <summary>
		/// 打开界面，预制体在 UIPrefabs/界面名/界面名
		/// </summary>
		public void Show(string uiName)
		{
			// Showing the start screen always closes the chapter list first.
			if (uiName == nameof(StartUI))
				Close(nameof(PackUI));
			if (uiName == nameof(SpecialOfferUI))
				SpecialRecommendUIHasOpen = true;
			HiUIManager.Instance.Show(GetWindowData(uiName));
		}

		/// <summary>
		/// 刷新已打开的界面
		/// </summary>
		public void Refresh(string uiName)
		{
			// Uses the same Show path without Show's side effects; for StartUI the data is
			// rebuilt, so it reflects the current level.
			HiUIManager.Instance.Show(GetWindowData(uiName));
		}

		public void Close(string uiName)
		{
			HiUIManager.Instance.Close(GetWindowData(uiName));
		}

		#endregion

		#region 游戏流程

		/// <summary>
		/// 离开开始界面，开始关卡
		/// </summary>
		public void PlayGame(int levelId)
		{
			Close(nameof(StartUI));
			// The level is set before PlayController.PlayGame is called.
			gameController.CurrentLevelId = levelId;
			gameController.PlayController.PlayGame();
		}

		/// <summary>
		/// 退出关卡，保存进度并关闭游戏界面
		/// </summary>
		public void ExitGamePlay()
		{
			gameController.PlayController.CloseView();
		}

		public StartUIData GetStartUIData()
		{
			return new StartUIData
			{
				CurrentLevelId = gameController.CurrentLevelId,
				IsFBLogin = FB.IsLoggedIn,
				FBConnectReward = int.Parse(DataStorage.GetString(AppService.CATEG_APPPARAMS, "FBConnectReward", "0")),
			};
		}

		public string GetBgKey()
		{
			return gameController.AppParamsController.BgKey;
		}

		public GameUIType GetGameUIType()
		{
			// Throws if the parameter string is not a GameUIType member name.
			return (GameUIType)Enum.Parse(typeof(GameUIType), gameController.AppParamsController.GameUIType);
		}

		public int GetCurrentLevelId()
		{
			return gameController.CurrentLevelId;
		}

		public Dictionary<ItemIDType, int> GetItemDB()
		{
			return gameController.ItemDB;
		}

		/// <summary>
		/// 每日奖励是否可领
		/// </summary>
		public bool CheckRewardShow()
		{
			return gameController.RewardController.GetDailyReward() != null;
		}

		/// <summary>
		/// 是否有未购买的一次性礼包
		/// </summary>
		public bool CheckSpecialOfferShow()
		{
			return gameController.IAPController.GetOnceIAPRecommend() != null;
		}

		/// <summary>
		/// 每日奖励的三个奖励包，不可领时为空
		/// </summary>
		public List<Dictionary<ItemIDType, int>> GetDailyReward()
		{
			return gameController.RewardController.GetDailyReward();
		}

		/// <summary>
		/// 领取奖励包，用掉当天的奖励
		/// </summary>
		public void OpenRewardPackage(Dictionary<ItemIDType, int> dailyPackage)
		{
			gameController.RewardController.OpenRewardPackage(dailyPackage);
		}

		public IAPInfoResource GetOnceIAPRecommend()
		{
			return gameController.IAPController.GetOnceIAPRecommend();
		}

		public List<IAPInfoResource> GetIAPItems()
		{
			return gameController.IAPController.IAPItems;
		}

		public string GetIAPLocalizedPrice(string iapKey)
		{
			return gameController.IAPController.GetIAPLocalizedPrice(iapKey);
		}

		/// <summary>
		/// 购买礼包，成功时刷新显示的金币
		/// </summary>
		public void Purchase(string iapKey, Action<bool, string> callBack)
		{
			gameController.IAPController.Purchase(iapKey, (isSuccess, key) =>
			{
				// TopTipsUI.Instance is null when no toolbar exists; the caller's callback still
				// runs in every case.
				if (isSuccess && TopTipsUI.Instance != null)
					TopTipsUI.Instance.RefreshGold();
				callBack(isSuccess, key);
			});
		}

		/// <summary>
		/// 本地推送开关
		/// </summary>
		public bool IsNotificationEnable
		{
			get { return gameController.IsNotificationEnable; }
			set { gameController.IsNotificationEnable = value; }
		}

		public int GetMaxLevelId()
		{
			return gameController.MaxLevelId;
		}

		/// <summary>
		/// 连接脸书，首次连接成功时发放连接奖励
		/// </summary>
		public void FBLogin(Action<bool> callBack)
		{
			// Captured before sign-in, so the reward is given only if the user was not signed in
			// when the call began.
			bool isFirst = !FB.IsLoggedIn;
			FB.LogIn((isSuccess) =>
			{
				if (isSuccess && isFirst)
				{
					// The reward amount is read again from the app parameter through a new
					// StartUIData.
					gameController.AddItem(ItemIDType.GOLD, GetStartUIData().FBConnectReward, GTAGoldGetType.TYPE_OTHER);
					if (TopTipsUI.Instance != null)
						TopTipsUI.Instance.RefreshGold();
				}
				callBack(isSuccess);
			});
		}

		/// <summary>
		/// 恢复购买，结果只回调一次
		/// </summary>
		public void Restore(Action<RestoreResult, RestoreData> callback)
		{
			// Whichever restore callback arrives first is passed on. Later callbacks, and a null
			// restoreData, are ignored.
			bool handed = false;
			gameController.IAPController.Restore((result) =>
			{
				if (!handed)
				{
					handed = true;
					callback(result, null);
				}
			}, (restoreData) =>
			{
				if (!handed && restoreData != null)
				{
					handed = true;
					callback(restoreData.ret, restoreData);
				}
			});
		}

		#endregion

		#region 界面工具

		/// <summary>
		/// 在父节点下创建顶部工具栏
		/// </summary>
		public TopTipsUI ShowTopTipsUI(Transform parent)
		{
			return UnityEngine.Object.Instantiate(ResourceManager.PrefabPool["TopTipsUI"], parent).GetComponent<TopTipsUI>();
		}

		/// <summary>
		/// 按屏幕安全区下移界面
		/// </summary>
		public void UISafeArea(Transform t)
		{
			RectTransform rect = t.GetComponent<RectTransform>();
			// Measures the gap above the safe area; for example, height 2436 with safeArea.yMax
			// 2358 moves the window down 78.
			float top = Screen.height - Screen.safeArea.yMax;
			rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, rect.anchoredPosition.y - top);
		}

		/// <summary>
		/// 通知界面Banner的状态
		/// </summary>
		internal void SetBanner(bool isShow, BannerPosition position, float bannerHeight)
		{
			// BOTTOM maps to Bottom, and any other position maps to Top.
			HiUIManager.Instance.SetBanner(isShow, position == BannerPosition.BOTTOM ? BannerType.Bottom : BannerType.Top, bannerHeight);
		}

		WindowData GetWindowData(string uiName)
		{
			return new WindowData
			{
				Path = "UIPrefabs/" + uiName + "/" + uiName,
				UIType = uiName == nameof(StartUI) ? UIType.UIWindowType : UIType.UIDialogType,
				UIData = uiName == nameof(StartUI) ? GetStartUIData() : null,
			};
		}

		#endregion
	}
}
