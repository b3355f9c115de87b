/*
 * Schedules a fixed run of local reminder notifications and stores a user on/off switch in
 * PlayerPrefs. Init picks one title and message at random from app params, builds the notification
 * ids, then registers with LocalNotifyServices or, on the Apple store channel, hands the message
 * to AppleNotification. Turning IsEnable on schedules every notification, while turning it off
 * clears them only on the Apple store channel. Opening the app from a notification reports the
 * source to analytics.
 */
using BrivaRix.Analytics;
using BrivaRix.Common.Interface;
using HiStudioGames.App;
using HiStudioGames.Notification;
using HiStudioGames.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BrivaRix.NorteFen
{
	public class PushMessage
	{
		public string Title { get; set; }
		public string Message { get; set; }
	}

	class NotificationController : ILocalNotifyDelegate
	{
		private int[] m_notifyIds;
		private IGameController gameController;

		#region 程序变量

		/// <summary>
		/// Ids start at startId+1, so five notifications get ids 1001 to 1005.
		/// </summary>
		private int startId = 1000;
		private string notificationTitle = string.Empty;
		private string notificationMessage = string.Empty;
		private int notificationNumbers = 5;
		private string notificationTime = "19:00";

		/// <summary>
		/// 本地推送是否开启
		/// </summary>
		public bool IsEnable
		{
			get
			{
				// The first read defaults the switch to enabled and saves that default.
				if (!PlayerPrefs.HasKey("NotifyEnabled"))
				{
					PlayerPrefs.SetInt("NotifyEnabled", 1);
				}
				return Convert.ToBoolean(PlayerPrefs.GetInt("NotifyEnabled"));
			}
			set
			{
				if (value)
				{
					AddAllNotifications();
				}
				else
				{
					if (AppService.DistChannels == HiStudioGames.Common.DistChannels.AppleStore)
					{
						MonoSingleton<AppleNotification>.Instance.CleanNotification();
					}
				}
				PlayerPrefs.SetInt("NotifyEnabled", Convert.ToInt32(value));
			}
		}

		#endregion

		#region Interface

		public void Init(IGameController gameController)
		{
			this.gameController = gameController;
			SetPushMessage();
			InitIDs();
			if (AppService.DistChannels != HiStudioGames.Common.DistChannels.AppleStore)
			{
				LocalNotifyServices.Init(this);
				// Registration is requested only if its prompt has not been shown before.
				if (!LocalNotifyServices.IsRegisterLocalRequestShown())
				{
					LocalNotifyServices.RegisterLocal(null);
				}
			}
			else
			{
				MonoSingleton<AppleNotification>.Instance.Init(gameController, notificationMessage, notificationNumbers);
			}
		}

		private void InitIDs()
		{
			List<int> tempList = new List<int>();
			for (int i = 0; i < notificationNumbers; i++)
			{
				tempList.Add(startId + i + 1);
			}
			m_notifyIds = tempList.ToArray();
		}

		private void SetPushMessage()
		{
			List<PushMessage> pushList = new List<PushMessage>();

			string wordListJson = DataStorage.GetString(AppService.CATEG_APPPARAMS, "BrivaRix_PushWordList", string.Empty);
			if (!string.IsNullOrEmpty(wordListJson))
			{
				// The list is '#'-separated entries of the form title|message.
				string[] pushWords = wordListJson.Split('#');
				for (int i = 0; i < pushWords.Length; i++)
				{
					// Entries without '|' are skipped; any text after a second '|' is dropped.
					if (!string.IsNullOrEmpty(pushWords[i]) && pushWords[i].Contains("|"))
					{
						pushList.Add(new PushMessage
						{
							Title = pushWords[i].Split('|')[0],
							Message = pushWords[i].Split('|')[1],
						});
					}
				}
			}
			else
			{
				Debug.LogError("请配置推送信息！");
			}
			// If no entry parsed, title and message stay empty.
			if (pushList.Count > 0)
			{
				PushMessage message = pushList[UnityEngine.Random.Range(0, pushList.Count)];
				notificationTitle = message.Title;
				notificationMessage = message.Message;
			}
		}

		public int LocalNotifyEnabled { get { return Convert.ToInt32(IsEnable); } }

		/// <summary>
		/// Null until Init has run InitIDs.
		/// </summary>
		public int[] AllNotifyId { get { return m_notifyIds; } }

		public void AddAllNotifications()
		{
			// notificationTime must be hours:minutes, or int.Parse throws.
			string[] time = notificationTime.Trim().Split(':');
			int hour = int.Parse(time[0]);
			int minute = int.Parse(time[1]);
			string title = notificationTitle;
			string body = notificationMessage;
			string action = notificationTitle;
			string message = notificationMessage;
			int dayCount = 0;
			for (int i = 0; i < notificationNumbers; i++)
			{
				// The delay is cumulative, so five notifications fire 1, 3, 6, 10 and 15 days out,
				// each once at the set time.
				dayCount += i + 1;
				LocalNotifyServices.AddNotification(title, body, action, message,
					m_notifyIds[i],
					dayCount,
					hour, minute,
					NotifyRepeatMode.NotRepeat,
					m_notifyIds[i].ToString());
			}
		}

		public void OpenViaNotify(string notifySource, bool isResume)
		{
			if (!string.IsNullOrEmpty(notifySource))
			{
				GTAController.GTAOpenAppOpenByNotificationEvent(string.Empty, notifySource);
			}
		}

		#endregion
	}
}
