/*
 * Schedules a run of iOS local notifications at 19:00 on growing day offsets, then reschedules or
 * clears them as the app pauses, resumes or quits. Init stores the controller, message and count
 * and schedules at once. The lifecycle callbacks later read the stored controller's
 * IsNotificationEnable, so Init has to run before them. On the iOS channel, each scheduling pass
 * first removes all pending notifications, so the new set replaces the old one.
 */
using BrivaRix.Common.Interface;
using HiStudioGames.App;
using System;
using Unity.Notifications.iOS;

/// <summary>
/// 苹果通知
/// </summary>
public class AppleNotification : MonoSingleton<AppleNotification>
{
    IGameController gameController;
    string message = string.Empty;
    int repeatTimes = 1;

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="gameController"></param>
    /// <param name="message"></param>
    /// <param name="repeatTimes"></param>
    public void Init(IGameController gameController, string message, int repeatTimes)
    {
        this.gameController = gameController;
        this.message = message;
        this.repeatTimes = repeatTimes;
        NotificationMessage();
    }

    void NotificationMessage()
    {
        CleanNotification();

        // 与本地推送相同：第1、3、6、10、15天的19:00
        int dayCount = 0;
        for (int i = 0; i < repeatTimes; i++)
        {
            // Adding i + 1 each pass makes the offsets running sums. With repeatTimes 3 the
            // offsets are 1, 3 and 6 days, and with repeatTimes 0 nothing is scheduled.
            dayCount += i + 1;
            DateTime time = DateTime.Today.AddDays(dayCount).AddHours(19);
            // Identifiers count up from "1001", one per pass. The calendar trigger is built from
            // the computed date with hour 19 and minute 0.
            iOSNotificationCenter.ScheduleNotification(new iOSNotification
            {
                Identifier = (1001 + i).ToString(),
                Body = message,
                Trigger = new iOSNotificationCalendarTrigger { Year = time.Year, Month = time.Month, Day = time.Day, Hour = time.Hour, Minute = time.Minute },
            });
        }
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    private void OnApplicationQuit()
    {
        if (AppService.DistChannels == HiStudioGames.Common.DistChannels.IOS)
        {
            // On quit, an enabled setting re-arms the reminders and a disabled one clears them.
            if (gameController.IsNotificationEnable)
            {
                NotificationMessage();
            }
            else
            {
                CleanNotification();
            }
        }
    }

    /// <summary>
    /// 暂停游戏
    /// </summary>
    /// <param name="paused"></param>
    private void OnApplicationPause(bool paused)
    {
        if (AppService.DistChannels == HiStudioGames.Common.DistChannels.IOS)
        {
            // Going to the background schedules the reminders if they are enabled. Returning to
            // the foreground clears them, so none fire while the game is open.
            if (paused)
            {
                if (gameController.IsNotificationEnable)
                {
                    NotificationMessage();
                }
            }
            else
            {
                CleanNotification();
            }
        }
    }

    /// <summary>
    /// 清理通知
    /// </summary>
    public void CleanNotification()
    {
        if (AppService.DistChannels == HiStudioGames.Common.DistChannels.IOS)
        {
            iOSNotificationCenter.RemoveAllScheduledNotifications();
        }
    }
}
