/*
 * Covers the daily reward, the offer and shop purchases, restore, notification scheduling, the
 * opt-out page, the chapter map, the Facebook connect reward and when ads show. Most tests boot
 * through BootClaimed, which writes a fresh claim time so that no daily popup covers the start
 * screen. Game() reaches the GameController that GameViewController keeps in a private field, so
 * item counts and controllers can be read and changed directly. Purchases fail until
 * IAPService.ApproveForTest approves their key. Tests that change the culture or an environment
 * variable put it back before they end.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using BrivaRix.Common.Enum;
using BrivaRix.NorteFen;
using BrivaRix.NorteFen.Controller;
using BrivaRix.NorteFen.View;
using HiStudioGames.IAP;
using HiStudioGames.Notification;
using Unity.Notifications.iOS;
using UnityEngine;
using Xunit;

/// <summary>Daily reward, purchases, restore, settings, notifications, opt-out, chapters, Facebook connect and the ads rules.</summary>
public class OtherScreensTests
{
    /// <summary>
    /// Reads the private instance field by name. If it were renamed, GetField would give null and
    /// GetValue would throw NullReferenceException.
    /// </summary>
    static GameController Game() =>
        (GameController)typeof(GameViewController).GetField("gameController", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(GameViewController.Instance);

    static int Gold => Game().ItemCount(ItemIDType.GOLD);

    /// <summary>Boots fresh with the daily reward already claimed, so that no popup opens over the start screen.</summary>
    static void BootClaimed()
    {
        Support.Fresh();
        // The claim time is written with the current culture's ToString, so the reward code has to
        // parse that format back.
        PlayerPrefs.SetString("DailyLastDT", DateTime.UtcNow.ToString());
        Support.Boot();
    }

    [Fact]
    public void DailyRewardOnceIn24Hours()
    {
        Support.Fresh();
        Support.Boot();
        // Each package label reads like "+40". The plus is trimmed before parsing, and all three
        // must be among 35, 40 and 45 for a 200-gold player.
        int[] golds = Enumerable.Range(1, 3).Select(i => int.Parse(Support.Text("DailyRewardSelectUI/Package" + i + "/Gold").TrimStart('+'))).ToArray();
        Assert.All(golds, g => Assert.Contains(g, new[] { 35, 40, 45 }));
        Assert.True(Support.Click("Package2"));
        Support.Run(1.5f);
        // Choosing the second package adds exactly its amount, for example 200 + 40 = 240, to both
        // the count and the label.
        Assert.Equal(200 + golds[1], Gold);
        Assert.Equal((200 + golds[1]).ToString(), Support.Text("GoleCountTxt"));
        Assert.DoesNotContain("DailyRewardSelectUI", Support.Screen());
        Support.Restart();
        Assert.DoesNotContain("DailyRewardSelectUI", Support.Screen());

        // A claim 23 hours old offers nothing, 25 hours old three packages; with 100 gold or less they are smaller.
        var reward = new RewardController();
        PlayerPrefs.SetString("DailyLastDT", DateTime.UtcNow.AddHours(-23).ToString());
        reward.Init(Game());
        Assert.Null(reward.GetDailyReward());
        PlayerPrefs.SetString("DailyLastDT", DateTime.UtcNow.AddHours(-25).ToString());
        reward.Init(Game());
        // Gold is lowered after Init, so the package sizes follow the count when GetDailyReward
        // runs. At 100 gold they shrink to 25 or 30.
        Game().ItemDB[ItemIDType.GOLD] = 100;
        Assert.All(reward.GetDailyReward(), p => Assert.Contains(p[ItemIDType.GOLD], new[] { 25, 30 }));

        // A claim reads the same after the device's language changes.
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            // Claiming with no callback stores the time under en-US. Reading it again under de-DE,
            // whose date order differs, must still see a claim under 24 hours old and offer
            // nothing.
            reward.OpenRewardPackage(null);
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            reward.Init(Game());
            Assert.Null(reward.GetDailyReward());
        }
        finally
        {
            // Restored in finally so a failed assertion does not leave de-DE in place.
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void SpecialOfferUnpaidGrantsNothingApprovedGrantsCoinsAndAdRemoval()
    {
        BootClaimed();
        // Booting claimed opens the special offer on its own. It is closed, then opened again from
        // BuyBoxBg to check its text and price.
        Assert.True(GameViewController.Instance.SpecialRecommendUIHasOpen);
        Assert.True(Support.Click("SpecialOfferUI/CloseBtn"));
        Assert.True(Support.Click("BuyBoxBg"));
        Assert.Equal("1000 coins + no ads", Support.Text("SpecialOfferUI/ContentText"));
        Assert.Equal("$2.99", Support.Text("SpecialOfferUI/BuyBtn/PriceText"));
        Assert.True(Support.Click("SpecialOfferUI/BuyBtn"));
        // An unapproved purchase shows the failure tip and leaves the 200 gold untouched.
        Assert.Equal("The purchase was not completed. Nothing was charged.", Support.Text("SpecialOfferUI/TipText"));
        Assert.Equal(200, Gold);

        IAPService.ApproveForTest("special_offer");
        Assert.True(Support.Click("SpecialOfferUI/BuyBtn"));
        Support.Run(1.5f);
        Assert.DoesNotContain("SpecialOfferUI", Support.Screen());
        // Once approved, the purchase adds 1000 to 200 and one ad removal, and no single-purchase
        // offer is recommended any more.
        Assert.Equal("1200", Support.Text("GoleCountTxt"));
        Assert.Equal(1, Game().ItemCount(ItemIDType.IAPAD));
        Assert.Null(GameViewController.Instance.GetOnceIAPRecommend());
    }

    [Fact]
    public void OnceIAPRecommend_EntriesOneToThreeFirstThenEntryZeroSkippingBoughtPacks()
    {
        BootClaimed();
        var items = Game().IAPController.IAPItems;
        // Every catalogue entry gets the same var_name, so only the position in the list and the
        // bought flags decide the pick. The live list is changed in place.
        foreach (var item in items) item.var_name = "x_1_0_1";
        Assert.Equal("special_offer", Game().IAPController.GetOnceIAPRecommend().iap_key);
        PlayerPrefs.SetInt("special_offer", 1);
        // The shop order is coins_200, special_offer, coins_1200, coins_3000, so entries 1 to 3
        // are offered first, in order, as each is marked bought in prefs.
        Assert.Equal("coins_1200", Game().IAPController.GetOnceIAPRecommend().iap_key);
        PlayerPrefs.SetInt("coins_1200", 1);
        PlayerPrefs.SetInt("coins_3000", 1);
        // With four entries and entries 1 to 3 bought, nothing is offered, not even the unbought
        // entry 0. Adding a fifth entry brings entry 0 back.
        Assert.Null(Game().IAPController.GetOnceIAPRecommend());
        items.Add(new IAPInfoResource { iap_key = "fifth", var_name = "x_1_0_1" });
        Assert.Equal("coins_200", Game().IAPController.GetOnceIAPRecommend().iap_key);
    }

    [Fact]
    public void ShopListsTheCatalogueAndBuys()
    {
        BootClaimed();
        Assert.True(Support.Click("SpecialOfferUI/CloseBtn"));
        Assert.True(Support.Click("ShopBtn"));
        // Each pack row has Coins and Price labels under its key, read in shop order and joined as
        // coins|price.
        Assert.Equal("200 coins|$0.99,1000 coins + no ads|$2.99,1200 coins|$4.99,3000 coins|$9.99",
            string.Join(",", new[] { "coins_200", "special_offer", "coins_1200", "coins_3000" }.Select(k => Support.Text(k + "/Coins") + "|" + Support.Text(k + "/Price"))));
        Assert.True(Support.Click("coins_1200"));
        Assert.Equal("The purchase was not completed. Nothing was charged.", Support.Text("ShopUI/TipText"));
        Assert.Equal(200, Gold);

        IAPService.ApproveForTest("coins_1200");
        Assert.True(Support.Click("coins_1200"));
        // Gold is checked right after the click, with no frames run, so the 1200 is granted inside
        // the purchase call: 200 + 1200 = 1400. Plain coin packs add no ad removal.
        Assert.Equal(1400, Gold);
        Assert.Equal(0, Game().ItemCount(ItemIDType.IAPAD));
    }

    [Fact]
    public void RestoreGrantsAdRemovalAndTheFlagButNoCoins()
    {
        BootClaimed();
        IAPService.ApproveForTest("special_offer");
        // Showing WaitUI starts the restore. The approved offer comes back as ad removal and its
        // saved flag, but its 1000 coins are not granted again.
        GameViewController.Instance.Show(nameof(WaitUI));
        Support.Run(1f);
        Assert.Equal("Your purchases were restored.", Support.Text("WaitUI/LoadingSuccessObj/Label"));
        Assert.Equal(200, Gold);
        Assert.Equal(1, Game().ItemCount(ItemIDType.IAPAD));
        Assert.True(Game().IAPController.CheckOnceIAPSaved("special_offer"));
        Assert.True(Support.Click("SuccessOkBtn"));
        Assert.DoesNotContain("WaitUI", Support.Screen());
    }

    [Fact]
    public void FiveRemindersAt19OnDays1_3_6_10_15SwitchedInSettings()
    {
        BootClaimed();
        // Five reminders are expected, on days 1, 3, 6, 10 and 15, each at 19:00, with minutes
        // padded to two digits.
        Assert.Equal("1 19:00,3 19:00,6 19:00,10 19:00,15 19:00", string.Join(",", LocalNotifyServices.Scheduled.Select(n => $"{n.DayCount} {n.Hour}:{n.Minute:00}")));
        // The catalogue has '#' between title|body pairs. Prefixing "|" makes the first body match
        // only as a whole body following its title.
        Assert.Contains("|" + LocalNotifyServices.Scheduled[0].Body, "Daily Words|Your daily word puzzle is waiting!#Keep the streak|A new word is ready for you to guess.#Brain break|Take five minutes and solve a word.#Coins waiting|Come back and find today's hidden word.#Word master|Can you beat your next level?");

        Assert.True(Support.Click("SettingsBtn"));
        Assert.True(Support.Click("NotifyBtn"));
        // With notifications switched off, pausing schedules nothing. Switching them on again
        // schedules all five at once, with no pause.
        EngineHost.SendPause(true);
        Assert.Empty(LocalNotifyServices.Scheduled);
        Assert.True(Support.Click("NotifyBtn"));
        Assert.Equal(5, LocalNotifyServices.Scheduled.Count);

        // The Apple store schedules through AppleNotification: on start and pause, cleared on resume.
        Environment.SetEnvironmentVariable("BRIVARIX_CHANNEL", "AppleStore");
        try
        {
            BootClaimed();
            EngineHost.SendPause(false);
            Assert.Empty(iOSNotificationCenter.GetScheduledNotifications());
            EngineHost.SendPause(true);
            var scheduled = iOSNotificationCenter.GetScheduledNotifications();
            // Days are counted from today to each trigger's calendar date. A trigger dated
            // tomorrow gives 1, for example, and every hour must be 19.
            Assert.Equal(new[] { 1, 3, 6, 10, 15 }, scheduled.Select(n => (new DateTime(n.Trigger.Year.Value, n.Trigger.Month.Value, n.Trigger.Day.Value) - DateTime.Today).Days));
            Assert.All(scheduled, n => Assert.Equal(19, n.Trigger.Hour));
            Game().IsNotificationEnable = false;
            // Turning notifications off clears the scheduled Apple notifications at once, and a
            // later pause does not bring them back.
            Assert.Empty(iOSNotificationCenter.GetScheduledNotifications());
            EngineHost.SendPause(true);
            Assert.Empty(iOSNotificationCenter.GetScheduledNotifications());
        }
        finally
        {
            Environment.SetEnvironmentVariable("BRIVARIX_CHANNEL", null);
        }
    }

    [Fact]
    public void OptOutTextColouredAndButtonsOpenTheWebView()
    {
        BootClaimed();
        GameViewController.Instance.Show(nameof(OptOutUI));
        Support.Run(0.5f);
        string text = Support.Text("OptOutUI/TextMeshProUGUI");
        // The text is wrapped in colour tags, and the site name has its own colour. Each button
        // opens the web view on its own address, and the view has to be closed before the second
        // button is tried.
        Assert.StartsWith("<color=#4A90E2>", text);
        Assert.Contains("<color=#F5A623>www.youradchoices.com</color>", text);
        Assert.True(Support.Click("YourAdChoicesBtn"));
        Assert.Equal("http://www.youradchoices.com", Support.Text("UIWebView/UrlText"));
        Assert.True(Support.Click("UIWebView/CloseBtn"));
        Assert.True(Support.Click("NetWorkBtn"));
        Assert.Equal("http://www.networkadvertising.org", Support.Text("UIWebView/UrlText"));
    }

    [Fact]
    public void ChaptersListedAndAnUnlockedOnePlaysItsFurthestLevel()
    {
        Support.Fresh();
        PlayerPrefs.SetString("DailyLastDT", DateTime.UtcNow.ToString());
        // With a furthest level of 12, chapter 2 spans levels 11 to 20 and is open, and chapter 3
        // is locked, so Click reports false.
        PlayerPrefs.SetInt("MaxLevelId", 12);
        Support.Boot();
        Assert.True(Support.Click("LevelBtn"));
        Assert.True(Support.Click("MapBtn"));
        Assert.Equal("Chapter 2 Levels 11-20", Support.Text("Chapter_2/Name") + " " + Support.Text("Chapter_2/Levels"));
        Assert.False(Support.Click("Chapter_3"));
        // Chapter 1 ends at 10, below the furthest level of 12, so it plays 10. Chapter 2 holds
        // 12, so it plays 12, straight into PlayUI with no pack screen.
        Assert.True(Support.Click("Chapter_1"));
        Assert.Equal(10, Game().CurrentLevelId);
        Assert.True(Support.Click("MapBtn"));
        Assert.True(Support.Click("Chapter_2"));
        Assert.Equal(12, Game().CurrentLevelId);
        Assert.DoesNotContain("PackUI", Support.Screen());
        Assert.Contains("PlayUI", Support.Screen());
    }

    [Fact]
    public void ConnectSignsInAddsTheRewardOnceAndHidesTheButton()
    {
        BootClaimed();
        // A second of frames is run before the connect button is tapped, and two more before the
        // result is read.
        Support.Run(1f);
        Assert.True(Support.Click("ConnectBtn"));
        Support.Run(2f);
        Assert.True(GameViewController.Instance.GetStartUIData().IsFBLogin);
        // Connecting adds 100 to the 200 start gold and hides the button. A second login adds
        // nothing more.
        Assert.Equal("300", Support.Text("GoleCountTxt"));
        Assert.Null(Support.Text("ConnectBtn"));
        GameViewController.Instance.FBLogin(ok => { });
        Assert.Equal(300, Gold);
    }

    [Fact]
    public void SettingsSwitchRestoreAndOptOut()
    {
        BootClaimed();
        Assert.True(Support.Click("SettingsBtn"));
        // Notifications start on, and the label and IsNotificationEnable follow each tap.
        Assert.Equal("Notifications: On", Support.Text("NotifyBtn/NotifyText"));
        Assert.True(Support.Click("NotifyBtn"));
        Assert.Equal("Notifications: Off", Support.Text("NotifyBtn/NotifyText"));
        Assert.False(Game().IsNotificationEnable);
        Assert.True(Support.Click("RestoreBtn"));
        Support.Run(1f);
        // With nothing approved, restore ends on the failure label. Its OK button must be tapped
        // before the settings buttons are reached again.
        Assert.Equal("Nothing was restored.", Support.Text("LoadingFailedObj/Label"));
        Assert.True(Support.Click("FailedOkBtn"));
        Assert.True(Support.Click("OptOutBtn"));
        Assert.Contains("OptOutUI/NetWorkBtn", Support.Screen());
    }

    [Fact]
    public void BannerFromItsStartLevelInterstitialFromItsOwnAndNoneAfterAdRemoval()
    {
        BootClaimed();
        GameController game = Game();
        // The banner is off until level 1 is completed, and the interstitial is only available
        // once level 2 is completed.
        Assert.False(game.IsBannerShow);
        game.LevelCompleted(1);
        Assert.True(game.IsBannerShow);
        Assert.False(game.IsInterstitialAvailable());
        game.LevelCompleted(2);
        Assert.True(game.IsInterstitialAvailable());

        IAPService.ApproveForTest("special_offer");
        // Buying ad removal through the controller turns off both the banner and the interstitial
        // at once.
        game.IAPController.Purchase("special_offer", (ok, key) => { });
        Assert.False(game.IsBannerShow);
        Assert.False(game.IsInterstitialAvailable());
    }
}
