/*
 * Each static method logs one analytics event through AnalyticsService.LogEvent, with its
 * arguments packed into a new dictionary under snake_case keys. No state is kept between calls, so
 * the methods can be called in any order.
 */
using System.Collections.Generic;
using BrivaRix.Common.Enum;
using HiStudioGames.Analytics;

namespace BrivaRix.Analytics
{
    /// <summary>
    /// 统计打点
    /// </summary>
    public static class GTAController
    {
        /// <summary>
        /// 使用道具
        /// </summary>
        public static void GTAUsedItemEvent(string itemId, int count, int itemLeft)
        {
            // itemLeft is sent exactly as the caller passes it; nothing here checks or clamps it.
            AnalyticsService.LogEvent("used_item", new Dictionary<string, object> { { "item_id", itemId }, { "count", count }, { "item_left", itemLeft } });
        }

        /// <summary>
        /// 通过推送打开游戏
        /// </summary>
        public static void GTAOpenAppOpenByNotificationEvent(string notifyId, string notifySource)
        {
            AnalyticsService.LogEvent("open_by_notification", new Dictionary<string, object> { { "notify_id", notifyId }, { "notify_source", notifySource } });
        }

        /// <summary>
        /// 进入关卡
        /// </summary>
        public static void GTALevelEnterEvent(LevelBeginType beginType, int levelId, string coin, int maxLevelId)
        {
            // beginType is put in as the enum value itself, and coin is passed as a string, so the
            // caller picks its format.
            AnalyticsService.LogEvent("level_enter", new Dictionary<string, object> { { "begin_type", beginType }, { "level_id", levelId }, { "coin", coin }, { "max_level_id", maxLevelId } });
        }

        /// <summary>
        /// 离开关卡
        /// </summary>
        public static void GTALevelOutEvent(LevelEndType endType, string playSeconds)
        {
            // playSeconds is also a string, formatted by the caller.
            AnalyticsService.LogEvent("level_out", new Dictionary<string, object> { { "end_type", endType }, { "play_seconds", playSeconds } });
        }

        /// <summary>
        /// 获得金币或道具
        /// </summary>
        public static void GTAGetGoldEvent(string itemId, int count, GTAGoldGetType getType)
        {
            // Coins and items share this one event and are told apart only by item_id.
            AnalyticsService.LogEvent("get_gold", new Dictionary<string, object> { { "item_id", itemId }, { "count", count }, { "get_type", getType } });
        }
    }
}
