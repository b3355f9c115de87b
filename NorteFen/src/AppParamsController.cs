/*
 * Reads one '#'-separated configuration string from DataStorage and spreads its eleven fields over
 * read-only properties. Two of the fields are split again, by '|' into records and by '_' into
 * three integers each, to build the item and ad lists. Init must run before any property is read;
 * until then the strings and lists are null and the integers are zero. GetGameAdConfig and
 * GetItemPrice take an already parsed list and find one entry by enum value, falling back to a new
 * default config or to 0.
 */
using System.Collections.Generic;
using System.Linq;
using BrivaRix.Common.Enum;
using HiStudioGames.App;
using HiStudioGames.Utils;
using UnityEngine;

/// <summary>
/// 动态参数控制器
/// </summary>
public sealed class AppParamsController
{
    public AppParamsController() { }

    /// <summary>
    /// 背景音乐
    /// </summary>
    public string BgMusicKey { get; private set; }
    /// <summary>
    /// 前景logo
    /// </summary>
    public string LogoKey { get; private set; }
    /// <summary>
    /// 背景图
    /// </summary>
    public string BgKey { get; private set; }
    /// <summary>
    /// UIType      
    /// </summary>
    public string GameUIType { get; private set; }
    /// <summary>
    /// 游戏开始道具配置
    /// </summary>
    public string GameOpenItemConfigString { get; private set; }
    /// <summary>
    /// 额外参数
    /// </summary>
    public string ExtraFullNumber { get; private set; }
    /// <summary>
    /// 额外参数
    /// </summary>
    public string RateConfig { get; private set; }
    /// <summary>
    /// 看广告奖励多少金币
    /// </summary>
    public int AdRewardGoldCount { get; private set; }
    /// <summary>
    /// 每日看广告上限
    /// </summary>
    public int DailyAdRShowMaxLimit { get; private set; }
    /// <summary>
    /// 各广告参数
    /// </summary>
    public List<GameAdConfig> GameAdConfigList { get; private set; }
    /// <summary>
    /// 商品类配置
    /// </summary>
    public List<GameItemConfig> GameItemConfigList { get; private set; }
    /// <summary>
    /// 初始化
    /// </summary>
    internal void Init()
    {
        // The empty-string default means a missing key behaves like an empty config, so Init
        // leaves every property at its default value.
        string gameConfig = DataStorage.GetString(AppService.CATEG_APPPARAMS, "BrivaRix_Config", string.Empty);
        Debug.Log("gameConfig-->" + gameConfig);
        // Trim is used only for this check, so a whitespace-only value also skips parsing. A
        // non-empty value must hold at least eleven '#'-separated fields because index 10 is read
        // unconditionally; any extra fields are ignored.
        if (!string.IsNullOrEmpty(gameConfig.Trim()))
        {
            // Example: "m#l#b#u#5#100#3_5_200#2_10_30#x#y#z" gives BgMusicKey "m", a daily ad
            // limit of 5, a reward of 100 gold, one item record and one ad record.
            string[] gameConfigArr = gameConfig.Split('#');
            BgMusicKey = gameConfigArr[0];
            LogoKey = gameConfigArr[1];
            BgKey = gameConfigArr[2];
            GameUIType = gameConfigArr[3];
            // int.Parse throws FormatException if either numeric field holds text, and Init then
            // stops without setting the later properties.
            DailyAdRShowMaxLimit = int.Parse(gameConfigArr[4]);
            AdRewardGoldCount = int.Parse(gameConfigArr[5]);
            GameItemConfigList = GetItemConfig(gameConfigArr[6]);
            GameAdConfigList = GetAdConfig(gameConfigArr[7]);
            GameOpenItemConfigString = gameConfigArr[8];
            ExtraFullNumber = gameConfigArr[9];
            RateConfig = gameConfigArr[10];
        }
    }
    /// <summary>
    /// 获取隐私政策URL
    /// </summary>
    /// <returns></returns>
    internal string GetGDPRPrivacyUrl()
    {
        return DataStorage.GetString(AppService.CATEG_APPPARAMS, "gdpr_privacy_url", string.Empty);
    }

    /// <summary>
    /// Single throws if no entry or more than one entry has the requested AdsType. A null or empty
    /// list instead yields a new config whose StartLevelId and Cd are 0.
    /// </summary>
    internal GameAdConfig GetGameAdConfig(List<GameAdConfig> adList, AdsType adsType)
    {
        if (adList != null && adList.Count > 0)
            return adList.Single((t) => { return t.AdsType == adsType; });
        return new GameAdConfig();
    }

    /// <summary>
    /// Find returns the first matching entry. A missing item is logged and priced 0, and a null or
    /// empty list also returns 0 but without logging.
    /// </summary>
    internal int GetItemPrice(List<GameItemConfig> itemList, ItemIDType itemIDType)
    {
        if (itemList != null && itemList.Count > 0)
        {
            GameItemConfig item = itemList.Find((t) => { return t.ItemIDType == itemIDType; });
            if (item != null) return item.initialPrice;
            Debug.LogError("动态参数中缺少道具：" + itemIDType);
        }
        return 0;
    }

    /// <summary>
    /// Each '|' record is "type_count_price", for example "3_5_200", which gives ItemIDType 3,
    /// InitialCount 5 and initialPrice 200. Empty or whitespace input returns null rather than an
    /// empty list.
    /// </summary>
    List<GameItemConfig> GetItemConfig(string itemConfigString)
    {
        if (!string.IsNullOrEmpty(itemConfigString.Trim()))
        {
            List<GameItemConfig> gameItemConfigList = new List<GameItemConfig>();
            string[] itemArr = itemConfigString.Split('|');
            for (int i = 0; i < itemArr.Length; i++)
            {
                string[] itemConfigArr = itemArr[i].Split('_');
                GameItemConfig gameItemConfigItem = new GameItemConfig
                {
                    ItemIDType = (ItemIDType)int.Parse(itemConfigArr[0]),
                    InitialCount = int.Parse(itemConfigArr[1]),
                    initialPrice = int.Parse(itemConfigArr[2])
                };
                gameItemConfigList.Add(gameItemConfigItem);
            }
            return gameItemConfigList;
        }
        return null;
    }

    /// <summary>
    /// Each '|' record is "type_startLevel_cd", for example "2_10_30", which gives AdsType 2,
    /// StartLevelId 10 and Cd 30. Empty input returns null, the case GetGameAdConfig covers with a
    /// default.
    /// </summary>
    List<GameAdConfig> GetAdConfig(string adConfigString)
    {
        if (!string.IsNullOrEmpty(adConfigString.Trim()))
        {
            List<GameAdConfig> adConfigList = new List<GameAdConfig>();
            string[] adArr = adConfigString.Split('|');
            for (int i = 0; i < adArr.Length; i++)
            {
                string[] itemConfigArr = adArr[i].Split('_');
                GameAdConfig adItem = new GameAdConfig
                {
                    AdsType = (AdsType)int.Parse(itemConfigArr[0]),
                    StartLevelId = int.Parse(itemConfigArr[1]),
                    Cd = int.Parse(itemConfigArr[2])
                };
                adConfigList.Add(adItem);
            }
            return adConfigList;
        }
        return null;
    }

    /// <summary>
    /// 广告配置参数
    /// </summary>
    public class GameAdConfig
    {
        public AdsType AdsType;
        /// <summary>
        /// AdsController allows an ad type only when this value is at or below the controller's
        /// MaxLevelId, so 0 means the ad is allowed from the start.
        /// </summary>
        public int StartLevelId;
        public int Cd;
    }

    /// <summary>
    /// 商品配置
    /// </summary>
    public class GameItemConfig
    {
        public ItemIDType ItemIDType;
        public int InitialCount;
        public int initialPrice;
    }
}
