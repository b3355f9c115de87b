using System.Collections.Generic;
using System.Linq;
using BrivaRix.CallaVik.WordBound;
using Xunit;

/// <summary>
/// The word rules as PlayController.LoadLevel joins them: PlayController2UI over the shipped level data
/// (level 1 is CAT, level 2 DOG, level 3 SUN with its first slot shown from the start, level 11 STONE).
/// </summary>
public class WordRulesTests
{
    readonly List<GameState> states = new List<GameState>();

    PlayController2UI Load(int levelId, string save = null)
    {
        BrivaRix.CallaVik.WordBound.Singleton<PlayControllerSDK>.Instance.Init("GameConifg/PlayData_" + HiStudioGames.App.AppService.AppId);
        PlayController2UI ui = new PlayController2UI();
        ui.RegisterGameStateCall(states.Add);
        if (save == null)
            ui.Init(levelId, levelId);
        else
            ui.Init(levelId, levelId, save);
        return ui;
    }

    static UseKeyData Type(PlayController2UI ui, string letters)
    {
        List<GameGridInputData> tiles = ui.GetWordMap().GameInputDatas;
        return ui.UseKey(letters.Select(c => tiles.First(t => t.GameCharData.Letter == c).GameCharData.ID).ToList());
    }

    static string Letters(IEnumerable<GameGridShowData> slots)
    {
        return new string(slots.Select(s => s.GameCharData == null ? '_' : s.GameCharData.Letter).ToArray());
    }

    static string Row(GameRecordData row)
    {
        return string.Join(" ", row.GridDatas.Select(g => g.GameCharData.Letter + ":" + g.GirdState));
    }

    [Fact]
    public void TheAnswerWinsTheLevel()
    {
        PlayController2UI ui = Load(1);
        Assert.Equal(3, ui.GetWordMap().WordLegth);
        Assert.Equal(WordState.Unfinish, Type(ui, "CA").WordState);
        UseKeyData data = Type(ui, "CAT");
        Assert.Equal(WordState.Current, data.WordState);
        Assert.Equal(new[] { GameState.Win }, states);
        Assert.Equal("CAT", Letters(data.GameLastShowDatas));
        Assert.Equal("___", Letters(data.GameShowDatas));
        Assert.True(ui.IsFinishGame());
        Assert.True(Load(1, ui.GetSaveData()).IsFinishGame());
    }

    [Fact]
    public void AShortRowIsShownAndANonWordChangesNothing()
    {
        PlayController2UI ui = Load(1);
        Assert.Equal("CT_", Letters(Type(ui, "CT").GameShowDatas));
        UseKeyData data = Type(ui, "CTA");
        Assert.Equal(WordState.Wrong, data.WordState);
        Assert.Equal("CTA", Letters(data.GameLastShowDatas));
        Assert.Equal("___", Letters(data.GameShowDatas));
        Assert.Empty(data.RecordDatas);
        Assert.All(data.GameInputDatas, t => Assert.Equal(InputState.NORMAL, t.State));
        Assert.Empty(states);
    }

    [Fact]
    public void AWordBecomesARecordRowAndGreysAbsentLetters()
    {
        PlayController2UI ui = Load(11);
        Assert.Equal(WordState.Extra, Type(ui, "STARE").WordState);
        Type(ui, "TOTES");
        UseKeyData data = Type(ui, "SPREE");
        Assert.Equal(WordState.Extra, data.WordState);
        // Newest first; STONE holds one T and one E, so a repeated letter is marked once.
        Assert.Equal("S:Current P:Unuse R:Unuse E:Unuse E:Current", Row(data.RecordDatas[0]));
        Assert.Equal("T:WrongSite O:WrongSite T:Unuse E:WrongSite S:WrongSite", Row(data.RecordDatas[1]));
        Assert.Equal("S:Current T:Current A:Unuse R:Unuse E:Current", Row(data.RecordDatas[2]));
        string grey = new string(data.GameInputDatas.Where(t => t.State == InputState.NOT_USE).Select(t => t.GameCharData.Letter).OrderBy(c => c).ToArray());
        Assert.Equal("APR", grey);
        Assert.Empty(states);
    }

    [Fact]
    public void HintsRevealTheNextSlotUntilNoneIsLeft()
    {
        PlayController2UI ui = Load(3);
        Assert.Equal('S', ui.GetGameShowData()[0].HintData.CharData.Letter);
        GameHintData first = ui.Hint();
        Assert.True(first.IsSuc);
        Assert.Equal(1, first.ShowGridID);
        Assert.Equal('U', first.TipDic.CharData.Letter);
        GameHintData second = ui.Hint();
        Assert.Equal(2, second.ShowGridID);
        Assert.True(second.TipDic.HintIndex > first.TipDic.HintIndex);
        Assert.False(ui.Hint().IsSuc);
        Assert.All(ui.GetGameShowData(), s => Assert.NotNull(s.HintData));
    }

    [Fact]
    public void ShuffleMovesTheSameTiles()
    {
        PlayController2UI ui = Load(2);
        List<int> before = ui.GetWordMap().GameInputDatas.Select(t => t.GameCharData.ID).ToList();
        List<int> after = ui.Shuffle().GameInputDatas.Select(t => t.GameCharData.ID).ToList();
        Assert.NotEqual(before, after);
        Assert.Equal(before.OrderBy(i => i), after.OrderBy(i => i));
    }

    [Fact]
    public void ASaveRestoresItsOwnLevelOnly()
    {
        PlayController2UI ui = Load(1);
        Type(ui, "TAR");
        ui.Hint();
        ui.Shuffle();
        string save = ui.GetSaveData();

        GameInitLayoutData saved = ui.GetWordMap();
        GameInitLayoutData restored = Load(1, save).GetWordMap();
        Assert.Equal(saved.GameInputDatas.Select(t => t.GameCharData.ID + "" + t.State), restored.GameInputDatas.Select(t => t.GameCharData.ID + "" + t.State));
        Assert.Equal(saved.GameRecordDatas.Select(Row), restored.GameRecordDatas.Select(Row));
        Assert.Equal('C', restored.GameShowDatas[0].HintData.CharData.Letter);
        Assert.False(Load(1, save).IsFinishGame());

        // After a win the last level's save is handed to the next level, which starts fresh.
        GameInitLayoutData next = Load(2, save).GetWordMap();
        Assert.Empty(next.GameRecordDatas);
        Assert.All(next.GameShowDatas, s => Assert.Null(s.HintData));
        Assert.Equal(WordState.Current, Type(Load(2, save), "DOG").WordState);
    }
}
