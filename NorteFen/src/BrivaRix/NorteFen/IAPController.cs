/*
 * Wraps IAPService for purchases and restores, and turns each bought or restored key into game
 * items through the shared IGameController. Init must run first, because it stores the controller
 * and loads the IAPItems table that the grant and recommendation methods read. Each product's
 * var_name is split on underscores. Field 1 gives the IAP_VALUE amount, and field 3 above zero
 * marks a one-time pack whose purchase is remembered in PlayerPrefs under its key. Restore keeps a
 * one-shot callback that OnRestoreArrived fires after granting the restored items.
 */
using BrivaRix.Common.Enum;
using BrivaRix.Common.Interface;
using HiStudioGames.App;
using HiStudioGames.Common;
using HiStudioGames.IAP;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BrivaRix.NorteFen
{
	public class IAPController : IIAPDelegate
	{
		#region Interface

		public void Init(IGameController gameController)
		{
			this.gameController = gameController;
			IAPService.Init(true, this);
			IAPItems = IAPService.GetIAPInfoResource();
		}

		public void Restore(Action<RestoreResult> callBack, Action<RestoreData> restoreCallBack)
		{
			this.restoreCallBack = restoreCallBack;
			IAPService.Restore(callBack);
		}

		private Action<RestoreData> restoreCallBack;

		public void Purchase(string IAPKey, Action<bool, string> callBack)
		{
			// On success the items are granted before the caller's callback sees true and the key;
			// any other result passes false and null.
			IAPService.Purchase(IAPKey, ret =>
			{
				if (ret == PurchaseResult.Success)
				{
					GotIAPItem(IAPKey);
					callBack(true, IAPKey);
				}
				else
				{
					callBack(false, null);
				}
			}, string.Empty);
		}

		public string GetIAPLocalizedPrice(string iapKey)
		{
			return IAPService.GetIAPLocalizedPrice(iapKey);
		}

		public void OnPurchaseArrived(string iapKey)
		{
		}

		public void OnQueryInventoryBegin()
		{
		}

		public void OnQueryInventoryEnd(int purchaseCount)
		{
		}

		#endregion

		#region IAP

		internal List<IAPInfoResource> IAPItems;
		private IGameController gameController;
		private List<string> saveIAPItem = new List<string>();

		public void GotIAPItem(string iapKey)
		{
			// SingleOrDefault yields null for an unknown key and throws if the key appears more
			// than once in the table.
			IAPInfoResource iap = IAPItems.SingleOrDefault(t => t.iap_key == iapKey);
			//可否获得一次性礼包
			if (int.Parse(iap.var_name.Split('_')[3]) > 0)
			{
				// This sets the flag that CheckOnceIAPSaved later reads, so a one-time pack counts
				// as bought.
				PlayerPrefs.SetInt(iapKey, 1);
			}
			if (int.Parse(iap.var_name.Split('_')[1]) > 0)
			{
				gameController.AddItem(ItemIDType.IAP_VALUE, int.Parse(iap.var_name.Split('_')[1]), GTAGoldGetType.TYPE_IAP);
				// Outside the Apple store, a pack that gives value also grants remove-ads when
				// flagged. On the Apple store, only packs with no value reach the remove-ads
				// branch below.
				if (AppService.DistChannels != DistChannels.AppleStore)
				{
					if (Convert.ToBoolean(iap.is_removeads))
					{
						// Remove-ads is added only when its count is zero or less, so a repeat
						// purchase does not add another.
						if (gameController.ItemCount(ItemIDType.REMOVEADS_VALUE) <= 0)
						{
							gameController.AddItem(ItemIDType.REMOVEADS_VALUE, 1, GTAGoldGetType.TYPE_IAP);
						}
					}
				}
			}
			else if (Convert.ToBoolean(iap.is_removeads))
			{
				if (Convert.ToBoolean(iap.is_removeads))
				{
					if (gameController.ItemCount(ItemIDType.REMOVEADS_VALUE) <= 0)
					{
						gameController.AddItem(ItemIDType.REMOVEADS_VALUE, 1, GTAGoldGetType.TYPE_IAP);
					}
				}
			}
			// Called on every grant, whether or not remove-ads changed.
			gameController.ResetBanner();
		}

		/// <summary>
		/// Sets the one-time flag and remove-ads like GotIAPItem, but never adds IAP_VALUE, so
		/// restoring does not hand out the value amount again.
		/// </summary>
		public void RestoreGotIAPItem(string iapKey)
		{
			IAPInfoResource iap = IAPItems.SingleOrDefault(t => t.iap_key == iapKey);
			//可否获得一次性礼包
			if (int.Parse(iap.var_name.Split('_')[3]) > 0)
			{
				PlayerPrefs.SetInt(iapKey, 1);
			}
			if (Convert.ToBoolean(iap.is_removeads))
			{
				if (gameController.ItemCount(ItemIDType.REMOVEADS_VALUE) <= 0)
				{
					gameController.AddItem(ItemIDType.REMOVEADS_VALUE, 1, GTAGoldGetType.TYPE_IAP);
				}
			}
			gameController.ResetBanner();
		}

		/// <summary>
		/// 查询礼包是否购买过
		/// </summary>
		/// <returns></returns>
		public bool CheckOnceIAPSaved(string iapKey)
		{
			// A missing key reads as 0, so a pack never bought counts as not saved.
			if (PlayerPrefs.GetInt(iapKey, 0) > 0)
				return true;
			return false;
		}

		/// <summary>
		/// 获取待购买的推荐限时礼包
		/// </summary>
		/// <returns></returns>
		public IAPInfoResource GetOnceIAPRecommend()
		{
			// The loop checks indices 1 to 3 for an unbought one-time pack. Index 0 is checked
			// only when i reaches 4, which needs at least five items. With three items, only
			// indices 1 and 2 are checked.
			if (IAPItems != null && IAPItems.Count > 0)
			{
				for (int i = 1; i < IAPItems.Count; i++)
				{
					if (i <= 3)
					{
						if (int.Parse(IAPItems[i].var_name.Split('_')[3]) > 0)
						{
							if (!CheckOnceIAPSaved(IAPItems[i].iap_key))
							{
								return IAPItems[i];
							}
						}
					}
					else
					{
						if (int.Parse(IAPItems[0].var_name.Split('_')[3]) > 0)
						{
							if (!CheckOnceIAPSaved(IAPItems[0].iap_key))
							{
								return IAPItems[0];
							}
						}
						break;
					}
				}
			}
			return null;
		}

		public void OnRestoreArrived(RestoreData restoreData)
		{
			// Keys are granted only for a successful result that carries a key list.
			if (restoreData != null && restoreData.ret == RestoreResult.Success && restoreData.IAPKeys != null)
			{
				for (int i = 0; i < restoreData.IAPKeys.Count; i++)
				{
					RestoreGotIAPItem(restoreData.IAPKeys[i]);
				}
			}
			// A delegate whose Target is null, such as one to a static method, is skipped. The
			// callback is cleared after one call, so later restore events don't reuse it.
			if (restoreCallBack != null && restoreCallBack.Target != null)
			{
				restoreCallBack(restoreData);
				restoreCallBack = null;
			}
		}
		#endregion
	}
}
