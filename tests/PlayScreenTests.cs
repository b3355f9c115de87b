/*
 * Plays level 1 the way a player would. Play boots to the start screen and taps Play, and Type
 * taps letter tiles found in the scene listing from EngineHost.Describe. The assertions read slot
 * letters, record cards, tips and sprite names. Support.Run advances frames by the given seconds,
 * and those waits are what let delayed judgements, tips and rewards appear or go. Some tests
 * change PlayerPrefs, the remote config or the culture between steps to check saving, cooldowns
 * and day counting.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The play screen as the player reaches it: Play on the start screen, taps on the play window's buttons, frames run.
/// Level 1 is CAT over the tiles O C E R A T (RAT and ACT are words, OCE is none); hints 3 (price 50), shuffles 3 (price 20),
/// gold 200, a video pays 25.
/// </summary>
public class PlayScreenTests
{
    /// <summary>Boots a fresh game, with the item counts given (as "Gold:0,C_Hint:0") and the remote config given, and opens the level.</summary>
    static void Play(string items = null, string config = null)
    {
        Support.Fresh();
        if (items != null)
            PlayerPrefs.SetString("ItemDB", "{" + string.Join(",", items.Split(',').Select(i => "\"" + i.Replace(":", "\":"))) + "}");
        if (config != null)
            Support.Param("BrivaRix_Config", config);
        Support.Boot();
        Assert.True(Support.Click("LevelBtn"));
    }

    /// <summary>Taps the tiles of the letters, one tile each.</summary>
    static void Type(string letters)
    {
        var used = new List<string>();
        foreach (char c in letters)
        {
            // A listing line ending in "InputItem_N/Btn/Letter: X" marks a tile. The first tile
            // not yet used is taken, so a repeated letter taps two different tiles, and First
            // throws if no free tile is left.
            string tile = EngineHost.Describe().Select(l => Regex.Match(l, @"(InputItem_\d+/Btn)/Letter: " + c + "$"))
                .Where(m => m.Success).Select(m => m.Groups[1].Value).First(t => !used.Contains(t));
            used.Add(tile);
            EngineHost.Click(tile);
            // A tenth of a second is run after each tap so that it is handled before the next one.
            Support.Run(0.1f);
        }
    }

    /// <summary>
    /// Reads the three answer slots, with "_" for a slot whose letter label gives null, so an empty
    /// row reads "___".
    /// </summary>
    static string Slots() => string.Concat(Enumerable.Range(0, 3).Select(i => Support.Text("ShowItem_" + i + "/Letter") ?? "_"));

    static Transform Find(string path) => GameObject.Find("Canvas").transform.Find(path);

    static string Sprite(string path) => Find(path).GetComponent<Image>().sprite.name;

    /// <summary>
    /// Gives the path below Canvas of the first tile with that letter. Unlike Type, it keeps no
    /// used list.
    /// </summary>
    static string Tile(char letter) =>
        EngineHost.Describe().Select(l => Regex.Match(l, @"^Canvas/(.*InputItem_\d+/Btn)/Letter: " + letter + "$")).First(m => m.Success).Groups[1].Value;

    [Fact]
    public void AFullRowIsJudged()
    {
        Play();
        Type("OC");
        Assert.Equal("OC_", Slots());
        Type("E");
        Support.Run(0.6f);
        // OCE is no word: 0.6 s later the tip shows, and 1.5 s after that it is gone. The row is
        // cleared, no record row is added, and tile O stays unmarked.
        Assert.Equal("Not in the word list", Support.Text("WrongTip/TipPoint/Text"));
        Support.Run(1.5f);
        Assert.Null(Support.Text("WrongTip/TipPoint/Text"));
        Assert.Equal("___", Slots());
        Assert.DoesNotContain("RecordItem_", Support.Screen());
        Assert.Equal("GameUI_Card_Bg_Dufault_Bound", Sprite(Tile('O')));

        Type("RAT");
        Support.Run(1f);
        Assert.Equal("R A T", string.Join(" ", Enumerable.Range(0, 3).Select(i => Support.Text("RecordItem_" + i + "/Card/Letter"))));
        const string Record = "PlayUI/Content/Record/recordItemPoint/";
        // RAT is recorded against CAT. The record card for R, a letter not in the word, keeps the
        // default sprite, while the input tile R turns Wrong. A sits where CAT has it, so its card
        // is Correct and its tile stays default.
        Assert.Equal("GameUI_Card_Bg_Dufault_Bound", Sprite(Record + "RecordItem_0/Card"));
        Assert.Equal("GameUI_Card_Bg_Correct_Bound", Sprite(Record + "RecordItem_1/Card"));
        Assert.Equal("GameUI_Card_Bg_Wrong_Bound", Sprite(Tile('R')));
        Assert.Equal("GameUI_Card_Bg_Dufault_Bound", Sprite(Tile('A')));
        Assert.Equal("___", Slots());
    }

    [Fact]
    public void TappingAFilledSlotTakesTheLettersBack()
    {
        Play();
        Type("AC");
        // Tapping slot 1 of "AC" takes back C, and tapping slot 0 then takes back A, leaving the
        // row empty.
        Assert.True(Support.Click("ShowItem_1"));
        Assert.Equal("A__", Slots());
        Assert.True(Support.Click("ShowItem_0"));
        Assert.Equal("___", Slots());
    }

    [Fact]
    public void TheAnswerWinsAndNextOpensTheNextLevel()
    {
        Play();
        Type("CAT");
        Support.Run(3f);
        Assert.Equal("CAT", Support.Text("LevelCompleteUI/Word"));
        // Winning stores the next level as the furthest. Next closes the complete window and lays
        // out level 2's six tiles.
        Assert.Equal(2, PlayerPrefs.GetInt("MaxLevelId", 1));
        Assert.True(Support.Click("LevelCompleteUI/Next"));
        Assert.Null(Support.Text("LevelCompleteUI/Word"));
        Assert.Equal("Level 2", Support.Text("CurrentLevelTxt"));
        Assert.Equal("GLONED", string.Concat(Enumerable.Range(0, 6).Select(i => Support.Text("InputItem_" + i + "/Btn/Letter"))));
        // The hint button's flash, cut off when the settle hid the buttons, shows its icon and flashes again.
        Transform flash = Find("PlayUI/Content/Buttons/HintBtn/BtnAni");
        // Right after the level change the hint flash shows its hidden-state object. Twenty
        // seconds of frames must see it playing again.
        Assert.True(flash.Find("hidePoint").gameObject.activeSelf);
        Support.Run(20f);
        Assert.True(flash.GetComponent<BrivaRix.CallaVikView.View.BtnAniController>().IsPlay());
    }

    [Fact]
    public void HintRevealsALetterForAnItemOrGold()
    {
        Play("C_Hint:1");
        Assert.True(Support.Click("HintBtn"));
        Support.Run(1f);
        // The one hint item is used first. Its count label goes, the cost of 50 shows, and the
        // gold stays 200.
        Assert.Equal("C__", Slots());
        Assert.Null(Support.Text("HintBtn/CountPoint/Count"));
        Assert.Equal("50", Support.Text("HintBtn/CostPoint/Cost"));
        Assert.Equal("200", Support.Text("GoleCountTxt"));
        Assert.True(Support.Click("HintBtn"));
        Support.Run(1f);
        Assert.Equal("CA_", Slots());
        // 200 - 50, and 20 from the guide's last step, which the hints finish.
        Assert.Equal("170", Support.Text("GoleCountTxt"));
        Assert.DoesNotContain("Canvas/ShopUI", Support.Screen());
    }

    [Fact]
    public void HintOrShuffleWithNeitherItemNorGoldOpensTheShop()
    {
        Play("Gold:0,C_Hint:0,C_Shuffle:0");
        Assert.True(Support.Click("HintBtn"));
        // With no item and no gold, the hint fills nothing and opens the shop. The shop has to be
        // closed before Shuffle can be tried.
        Assert.Equal("___", Slots());
        Assert.Contains("Canvas/ShopUI", Support.Screen());
        Assert.True(Support.Click("ShopUI/CloseBtn"));
        Assert.True(Support.Click("ShuffleBtn"));
        Assert.Contains("Canvas/ShopUI", Support.Screen());
    }

    [Fact]
    public void ShuffleMovesTheTiles()
    {
        Play();
        // Records each tile's anchored position before shuffling. The check passes if at least one
        // tile moved, and the count drops from 3 to 2.
        Dictionary<string, Vector3> before = "OCERAT".ToDictionary(c => c.ToString(), c => ((RectTransform)Find(Tile(c))).anchoredPosition3D);
        Assert.True(Support.Click("ShuffleBtn"));
        Support.Run(1f);
        Assert.Equal("2", Support.Text("ShuffleBtn/CountPoint/Count"));
        Assert.Contains("OCERAT", c => ((RectTransform)Find(Tile(c))).anchoredPosition3D.Equals(before[c.ToString()]) == false);
    }

    [Fact]
    public void TheVideoPaysItsReward()
    {
        Play();
        Assert.True(Support.Click("RVBtn"));
        Assert.Equal("Watch a video to get 25 coins", Support.Text("RVTip/Content/Text"));
        Assert.True(Support.Click("RVTip/Content/Watch"));
        Support.Run(1.5f);
        // The tip states the configured 25, and a watched video lifts 200 to 225 after its delay.
        Assert.Equal("225", Support.Text("GoleCountTxt"));
    }

    [Fact]
    public void TheVideoButtonFollowsTheCooldownAndTheDailyLimit()
    {
        // {0} is the daily video limit and {1} the cooldown on the third ad entry. The rest
        // matches the parameters read when none is set.
        const string Config = "BGM_Main#Logo_Main#Bg_Start#STARTUI_PACKUI_LEVELUI#{0}#25#1_200_0|2_3_50|3_3_20|5_0_100|6_0_30#0_2_0|1_3_0|2_1_{1}#0#0#0";
        // The cooldown (an hour) runs from the start.
        Play(config: string.Format(Config, 10, 3600));
        // With a 3600 cooldown counted from the start, the video button is not clickable at once.
        Assert.False(Support.Click("RVBtn"));

        // One video a day: once watched the button hides, and the next day it is back.
        Play(config: string.Format(Config, 1, 0));
        Assert.True(Support.Click("RVBtn"));
        Assert.True(Support.Click("RVTip/Content/Watch"));
        Assert.True(Support.Click("RVTip/Content/Close"));
        Assert.False(Support.Click("RVBtn"));
        // A language with another calendar still counts the same day.
        CultureInfo culture = CultureInfo.CurrentCulture;
        // th-TH uses the Thai Buddhist calendar, whose year numbers differ. The stored day must
        // still match today, so the button stays hidden. The culture is put back before asserting
        // so that a failure does not leave it set.
        CultureInfo.CurrentCulture = new CultureInfo("th-TH");
        Support.Run(0.1f);
        bool shown = Support.Click("RVBtn");
        CultureInfo.CurrentCulture = culture;
        Assert.False(shown);
        // An old day stamp counts as another day, so the limit resets and the button shows.
        PlayerPrefs.SetString("RVShowDay", "20000101");
        Support.Run(0.1f);
        Assert.True(Support.Click("RVBtn"));
    }

    [Fact]
    public void ARecordLetterShowsTheTipOfItsState()
    {
        Play();
        Type("ACT");
        Support.Run(1f);
        Assert.True(Support.Click("RecordItem_0"));
        // ACT against CAT: A is in the word but not in place, so it gets "Wrong place". T is in
        // place, so it gets "Right".
        Assert.Equal("Wrong place", Support.Text("RecordTip/TipPoint/Title"));
        Assert.True(Support.Click("RecordItem_2"));
        Assert.Equal("Right", Support.Text("RecordTip/TipPoint/Title"));
        Assert.Equal("This letter is in the word, in this place.", Support.Text("RecordTip/TipPoint/Content"));
    }

    [Fact]
    public void InputIsRefusedWhilePausedLockedOrEnded()
    {
        Play();
        Assert.True(Support.Click("RVBtn"));
        // An open video tip pauses input, so C is ignored until the tip is closed.
        Type("C");
        Assert.Equal("___", Slots());
        Assert.True(Support.Click("RVTip/Content/Close"));
        Type("C");
        Assert.Equal("C__", Slots());

        Type("OE");
        // "COE" fills the row and is being judged: A tapped at 0.7 s is refused, and the row is
        // empty once the judgement clears.
        Support.Run(0.7f);
        Type("A");
        Support.Run(1.5f);
        Assert.Equal("___", Slots());

        Type("CAT");
        Support.Run(0.6f);
        // After CAT wins, input is ended, so O does not replace any slot.
        Type("O");
        Support.Run(0.5f);
        Assert.Equal("CAT", Slots());
    }

    [Fact]
    public void ASaveMidLevelRestoresTheBoard()
    {
        Play();
        Type("RAT");
        Support.Run(1f);
        // A restart after a wrong row must rebuild the record row and the tile marks from what was
        // saved.
        Support.Restart();
        Assert.True(Support.Click("LevelBtn"));
        Assert.Equal("R", Support.Text("RecordItem_0/Card/Letter"));
        Assert.Equal("GameUI_Card_Bg_Wrong_Bound", Sprite(Tile('R')));
    }

    [Fact]
    public void TheGuideMovesOnWithThePlayersActions()
    {
        Play();
        Assert.Equal("Tap a letter to put it in the answer.", Support.Text("GuideLayer/Talk"));
        Type("C");
        Support.Run(0.5f);
        Assert.Equal("Tap a letter of the answer to take it back.", Support.Text("GuideLayer/Talk"));
        Assert.True(Support.Click("ShowItem_0"));
        Assert.Equal("Stuck? The hint shows a letter of the word.", Support.Text("GuideLayer/Talk"));
        Assert.True(Support.Click("HintBtn"));
        // The hint tap closes the guide. A second later its last step has paid 20, taking 200 to
        // 220. The hint came from the item count, so no gold was spent.
        Assert.Null(Support.Text("GuideLayer/Talk"));
        // The last step pays 20 coins; with no step shown, an action finishes and pays nothing.
        Support.Run(1f);
        Assert.Equal("220", Support.Text("GoleCountTxt"));
        // Once no guide step is showing, further actions pay nothing.
        Type("O");
        Support.Run(1f);
        Assert.Equal("220", Support.Text("GoleCountTxt"));
    }

    [Fact]
    public void TheGuideClosesWithTheLevelAndKeepsItsFinishedSteps()
    {
        Play();
        Type("C");
        // Leaving for the map closes the guide. The finished first step is kept, so on returning
        // the guide resumes at the second step.
        Assert.True(Support.Click("MapBtn"));
        Assert.Null(Support.Text("GuideLayer/Talk"));
        Support.Restart();
        Assert.True(Support.Click("LevelBtn"));
        Assert.Equal("Tap a letter of the answer to take it back.", Support.Text("GuideLayer/Talk"));
    }

    [Fact]
    public void Level3MarksTheHintedTileAndTypesTheTip()
    {
        Support.Fresh();
        PlayerPrefs.SetInt("MaxLevelId", 3);
        Support.Boot();
        Assert.True(Support.Click("LevelBtn"));
        Assert.True(Support.Click("HintBtn"));
        // On level 3 the hint marks a tile. Typing S then gives the typed tip and a hand on the
        // fifth tile.
        Support.Run(0.5f);
        Type("S");
        Support.Run(1f);
        Assert.Equal("Tap the letter U", Support.Text("Input/tipText"));
        Assert.Equal("(tap)", Support.Text("InputItem_4/hintGuide/Guide_ClickWithHand_Effect_01(Clone)/Hand"));
    }
}
