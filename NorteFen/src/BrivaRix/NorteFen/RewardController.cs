/*
 * Offers a daily set of gold reward packs and tracks the highest reward level reached. Init must
 * run first to load the controller and the last claim time. GetDailyReward builds three packs only
 * when no claim is saved or a day has passed since the last one. OpenRewardPackage stamps the
 * claim time and adds the chosen pack's items.
 */
using BrivaRix.Common.Enum;
using BrivaRix.Common.Interface;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace BrivaRix.NorteFen
{
	/// <summary>
	/// 视频广告
	/// </summary>
	sealed class RewardController
	{
		internal void Init(IGameController gameController)
		{
			this.gameController = gameController;
			lastDailyRewardDay = PlayerPrefs.GetString("DailyLastDT");
		}

		#region 程序变量

		IGameController gameController;
		private int REWARD_PACKAGE_COUNT = 3;
		private string lastDailyRewardDay = string.Empty;

		#endregion

		#region 游戏属性

		internal int MaxRewardLevelId
		{
			get
			{
				return PlayerPrefs.GetInt("HaveRewardLevelId", 0);
			}
			set
			{
				// Only raises the stored value; a lower or equal assignment is ignored.
				if (value > PlayerPrefs.GetInt("HaveRewardLevelId"))
				{
					PlayerPrefs.SetInt("HaveRewardLevelId", value);
				}
			}
		}

		#endregion

		#region Interface 

		internal List<Dictionary<ItemIDType, int>> GetDailyReward()
		{
			// Compares in UTC against now minus 24 hours, so a 10:00 claim unlocks again at 10:00
			// the next day. It returns null while locked.
			if (lastDailyRewardDay == string.Empty || DateTime.Compare(DateTime.Parse(lastDailyRewardDay, CultureInfo.InvariantCulture), DateTime.UtcNow.AddDays(-1)) <= 0)
			{
				List<Dictionary<ItemIDType, int>> dailyRewardList = new List<Dictionary<ItemIDType, int>>();
				for (int i = 0; i < REWARD_PACKAGE_COUNT; i++)
				{
					Dictionary<ItemIDType, int> dailyReward = new Dictionary<ItemIDType, int>();
					dailyReward.Add(ItemIDType.GOLD, GetRandomReward());
					dailyRewardList.Add(dailyReward);
				}
				return dailyRewardList;
			}
			return null;
		}

		internal void OpenRewardPackage(Dictionary<ItemIDType, int> dailyPackage)
		{
			// Stored in invariant culture so the parse in GetDailyReward reads it back.
			lastDailyRewardDay = DateTime.UtcNow.ToString(CultureInfo.InvariantCulture);
			PlayerPrefs.SetString("DailyLastDT", lastDailyRewardDay);
			if (dailyPackage != null && dailyPackage.Count > 0)
			{
				foreach (var package in dailyPackage)
				{
					gameController.AddItem(package.Key, package.Value, GTAGoldGetType.TYPE_OTHER);
				}
			}
		}

		private int GetRandomReward()
		{

			int randomReward = 0;
			if (gameController.ItemDB[ItemIDType.GOLD] > 100)
			{
				// Integer Random.Range excludes its max. Above 100 gold this gives 35, 40 or 45,
				// otherwise 25 or 30.
				randomReward = UnityEngine.Random.Range(7, 10) * 5;
			}
			else
			{
				randomReward = UnityEngine.Random.Range(5, 7) * 5;
			}
			return randomReward;
		}

		#endregion
	}
}
