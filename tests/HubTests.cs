/*
 * Checks the start screen, the privacy flow, the top bar, remote parameter parsing, saving on
 * focus loss and quit, and the gold rules. The game is driven through Support. Param sets a remote
 * parameter and Boot starts the game. Click taps an object by its path and reports whether it
 * could. Text reads a label, or gives null when nothing is found, and Restart boots again over
 * what was stored. Every test but the economy one begins with Support.Fresh, and any stored state
 * a test needs is set after that through PlayerPrefs or Support.Param.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrivaRix.Common.Enum;
using BrivaRix.NorteFen;
using BrivaRix.NorteFen.View;
using HiStudioGames.App;
using UnityEngine;
using Xunit;

/// <summary>The start, privacy, top bar, remote parameters, saving on leaving and the economy rules.</summary>
public class HubTests
{
    /// <summary>
    /// Remote config with '#' between fields: music, logo and background keys, then the UI type,
    /// the daily video limit and the video gold. Next come the item list as id_count_price joined
    /// by '|', the ad list as type_startLevel_cd, and three fields not checked here. Its UI type
    /// leaves out PACKUI, which gives the level screen without a pack screen in the top-bar test.
    /// </summary>
    const string Config = "BGM_Main#Logo_Main#Bg_Start#STARTUI_LEVELUI#10#25#1_200_0|2_3_50#0_2_0|1_3_0|2_1_0#0#0#0";

    /// <summary>
    /// A button counts when Text finds it under either the TopTipsUI clone or GoldObj, and a null
    /// is read as hidden or absent. The fixed order makes the joined result comparable: Settings,
    /// Shop and Recommend give "SettingsBtn,ShopBtn,RecommendBtn".
    /// </summary>
    static string Buttons() =>
        string.Join(",", new[] { "SettingsBtn", "MapBtn", "HomeBtn", "ShopBtn", "RecommendBtn" }.Where(b => Support.Text("TopTipsUI(Clone)/" + b) != null || Support.Text("GoldObj/" + b) != null));

    /// <summary>
    /// On a fresh start the play button reads "Play", gold is 200, and the top bar has neither Map
    /// nor Home.
    /// </summary>
    [Fact]
    public void StartShowsPlayLabelGoldAndTopBar()
    {
        Support.Fresh();
        Support.Boot();
        Assert.Equal("Play", Support.Text("LevelBtn/LevelText"));
        Assert.Equal("200", Support.Text("GoleCountTxt"));
        Assert.Equal("SettingsBtn,ShopBtn,RecommendBtn", Buttons());

        // Past level 1 the play button shows the level number.
        PlayerPrefs.SetInt("MaxLevelId", 3);
        // Restart must pick up the MaxLevelId stored just above, so the label turns from "Play" to
        // "Level 3".
        Support.Restart();
        Assert.Equal("Level 3", Support.Text("LevelBtn/LevelText"));
    }

    /// <summary>
    /// With Boot(false) the privacy window stays open. OK must record Agree and close it, and after
    /// a second of frames the start screen is up.
    /// </summary>
    [Fact]
    public void PrivacyOkAgreesKeepsItAndLoadsMainScene()
    {
        Support.Fresh();
        Support.Boot(false);
        Assert.True(Support.Click("UIPrivacy(Clone)/Btn_Ok"));
        Support.Run(1f);
        Assert.Equal(PrivacyState.Agree, AppService.GetPrivacyState());
        Assert.DoesNotContain("UIPrivacy", Support.Screen());
        Assert.Equal("Play", Support.Text("LevelText"));

        // The agreement outlives a restart, so the window does not come back.
        Support.Restart();
        Assert.DoesNotContain("UIPrivacy", Support.Screen());
        Assert.Equal("Play", Support.Text("LevelText"));
    }

    /// <summary>
    /// Terms closes the privacy window without agreeing, so the state stays None until OK on the
    /// detail window, which is reached by its own spelling.
    /// </summary>
    [Fact]
    public void TermsOpensTheDetailWhichAgreesTheSameWay()
    {
        Support.Fresh();
        Support.Boot(false);
        Assert.True(Support.Click("UIPrivacy(Clone)/Btn_Terms"));
        Assert.DoesNotContain("UIPrivacy(Clone)", Support.Screen());
        Assert.Equal(PrivacyState.None, AppService.GetPrivacyState());

        Assert.True(Support.Click("UIPricayDetail(Clone)/Btn_Ok"));
        Support.Run(1f);
        Assert.Equal(PrivacyState.Agree, AppService.GetPrivacyState());
        Assert.Equal("Play", Support.Text("LevelText"));
    }

    /// <summary>
    /// InitUI swaps the middle button by screen type: PackUI shows Home, and LevelUI shows Map
    /// together with the current level label.
    /// </summary>
    [Fact]
    public void TopBarButtonsPerScreenAndUIType()
    {
        Support.Fresh();
        Support.Boot();
        TopTipsUI.Instance.InitUI(TopTipsUI.TopTipUIType.PackUI);
        Assert.Equal("SettingsBtn,HomeBtn,ShopBtn", Buttons());
        TopTipsUI.Instance.InitUI(TopTipsUI.TopTipUIType.LevelUI);
        Assert.Equal("SettingsBtn,MapBtn,ShopBtn", Buttons());
        Assert.Equal("Level 1", Support.Text("CurrentLevelTxt"));

        // Without a pack screen Home replaces Map in a level; a bought offer hides the recommend button.
        Support.Fresh();
        Support.Param("BrivaRix_Config", Config);
        PlayerPrefs.SetInt("special_offer", 1);
        Support.Boot();
        Assert.Equal("SettingsBtn,ShopBtn", Buttons());
        Assert.True(Support.Click("LevelBtn"));
        Assert.Equal("SettingsBtn,HomeBtn,ShopBtn", Buttons());

        // Home leaves the level before the start screen opens again.
        Assert.True(Support.Click("HomeBtn"));
        // Home must close PlayUI, not only open the start screen over it.
        Assert.DoesNotContain("PlayUI", Support.Screen());
        Assert.Equal("Play", Support.Text("LevelBtn/LevelText"));
    }

    /// <summary>
    /// No BrivaRix_Config is set after Fresh, so these values come from Init alone. They are not
    /// Config: there are five items and the UI type has PACKUI. Item entries read as
    /// id_count_price, so "2_3_50" is item 2 with 3 at the start and a price of 50.
    /// </summary>
    [Fact]
    public void ParamsFollowBrivaRixConfig()
    {
        Support.Fresh();
        var appParams = new AppParamsController();
        appParams.Init();
        Assert.Equal(new[] { "BGM_Main", "Logo_Main", "Bg_Start", "STARTUI_PACKUI_LEVELUI" }, new[] { appParams.BgMusicKey, appParams.LogoKey, appParams.BgKey, appParams.GameUIType });
        Assert.Equal(10, appParams.DailyAdRShowMaxLimit);
        Assert.Equal(25, appParams.AdRewardGoldCount);
        Assert.Equal("1_200_0|2_3_50|3_3_20|5_0_100|6_0_30", string.Join("|", appParams.GameItemConfigList.Select(t => $"{(int)t.ItemIDType}_{t.InitialCount}_{t.initialPrice}")));
        Assert.Equal("0_2_0|1_3_0|2_1_0", string.Join("|", appParams.GameAdConfigList.Select(t => $"{(int)t.AdsType}_{t.StartLevelId}_{t.Cd}")));

        // A value of a single space gives nulls and zero, not the values read without any
        // parameter. BgMusicKey and LogoKey are left unchecked.
        Support.Param("BrivaRix_Config", " ");
        appParams = new AppParamsController();
        appParams.Init();
        Assert.Null(appParams.BgKey);
        Assert.Null(appParams.GameUIType);
        Assert.Null(appParams.GameItemConfigList);
        Assert.Null(appParams.GameAdConfigList);
        Assert.Equal(0, appParams.AdRewardGoldCount);
    }

    [Fact]
    public void AppParams_ShortOrBlankFieldsAndLookups()
    {
        Support.Fresh();
        // Six fields are too few: Init reads past the end and throws IndexOutOfRangeException. A
        // word in the numeric limit field throws FormatException.
        Support.Param("BrivaRix_Config", "m#l#b#u#1#2");
        Assert.Throws<IndexOutOfRangeException>(() => new AppParamsController().Init());
        Support.Param("BrivaRix_Config", "m#l#b#u#ten#2# # #0#0#0");
        Assert.Throws<FormatException>(() => new AppParamsController().Init());

        // Blank item and ad fields give no lists: no price and a default ad config.
        Support.Param("BrivaRix_Config", "m#l#b#u#1#2# # #0#0#0");
        var appParams = new AppParamsController();
        appParams.Init();
        Assert.Null(appParams.GameItemConfigList);
        Assert.Equal(0, appParams.GetItemPrice(appParams.GameItemConfigList, ItemIDType.C_Hint));
        Assert.Equal(0, appParams.GetGameAdConfig(appParams.GameAdConfigList, AdsType.Insert).StartLevelId);

        // Init runs again on the same instance and reads the new value. Only item 2 has a price,
        // so C_Shuffle costs 0. The ad list holds two entries of type 1, and the Insert lookup
        // throws InvalidOperationException, where a null list gave a default.
        Support.Param("BrivaRix_Config", "m#l#b#u#1#2#2_3_50#1_4_0|1_5_0#0#0#0");
        appParams.Init();
        Assert.Equal(0, appParams.GetItemPrice(appParams.GameItemConfigList, ItemIDType.C_Shuffle));
        Assert.Throws<InvalidOperationException>(() => appParams.GetGameAdConfig(appParams.GameAdConfigList, AdsType.Insert));
    }

    [Fact]
    public void GameManagerSavesOnFocusLossAndQuit()
    {
        Support.Fresh();
        Support.Boot();
        GameViewController.Instance.GetItemDB()[ItemIDType.GOLD] = 321;
        // Losing focus must save the 321 written straight into the item table. Reset and a second
        // Boot then read it back.
        EngineHost.SendFocus(false);
        Support.Reset();
        Support.Boot(false);
        Assert.Equal("321", Support.Text("GoleCountTxt"));

        GameViewController.Instance.GetItemDB()[ItemIDType.GOLD] = 456;
        // Nothing saves 456 before Restart, so the shutdown that Restart goes through has to write
        // it.
        Support.Restart();
        Assert.Equal("456", Support.Text("GoleCountTxt"));
    }

    /// <summary>
    /// With 40 gold a 50 price fails and changes nothing. After 60 more gold (100 in all), two
    /// hints cost exactly 100, leaving 0 gold and 2 hints.
    /// </summary>
    [Fact]
    public void Economy_BuyNeedsEnoughGoldAndAPrice()
    {
        var economy = new EconomyController();
        economy.Init(new Dictionary<ItemIDType, int> { { ItemIDType.GOLD, 40 } }, new Dictionary<ItemIDType, int> { { ItemIDType.C_Hint, 50 } });
        Assert.False(economy.BuyItem(ItemIDType.C_Hint, 1));
        Assert.Equal(40, economy.ItemCount(ItemIDType.GOLD));
        Assert.Equal(0, economy.ItemCount(ItemIDType.C_Hint));

        economy.AddItem(ItemIDType.GOLD, 60);
        Assert.True(economy.BuyItem(ItemIDType.C_Hint, 2));
        Assert.Equal(0, economy.ItemCount(ItemIDType.GOLD));
        Assert.Equal(2, economy.ItemCount(ItemIDType.C_Hint));

        // An item missing from the price table throws, and Assert.Throws wants exactly Exception,
        // not a subclass. GOLD and Gold are separate members, and only GOLD has a count here.
        Assert.Throws<Exception>(() => economy.BuyItem(ItemIDType.C_Shuffle, 1));
        Assert.Throws<Exception>(() => economy.BuyItem(ItemIDType.Gold, 1));
    }
}
