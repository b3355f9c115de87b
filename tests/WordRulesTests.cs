/*
 * Each test builds a fresh board through Load, which re-initialises the shared PlayControllerSDK
 * singleton from the level data and wires the board's game-state callback into the states list.
 * Type turns letters into tile IDs and hands them to UseKey. Row flattens a record row so tests
 * can compare it as text. Because every Load appends to the same list, states collects events from
 * every board in a test.
 */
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
    /// <summary>
    /// Receives every GameState raised by boards made in this test. xUnit creates a new class
    /// instance per test, so each test starts with an empty list.
    /// </summary>
    readonly List<GameState> states = new List<GameState>();

    PlayController2UI Load(int levelId, string save = null)
    {
        // Runs before every board so each Load starts from level data read from the path built
        // from the app id.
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
        // For each character this picks the first tile with that letter. A repeated letter such as
        // the two Ts in TOTES therefore sends the same tile ID twice. A letter with no tile makes
        // First throw.
        return ui.UseKey(letters.Select(c => tiles.First(t => t.GameCharData.Letter == c).GameCharData.ID).ToList());
    }

    static string Row(GameRecordData row)
    {
        // Gives one "Letter:GridState" pair per grid, space-separated, for example "S:Current
        // T:Current".
        return string.Join(" ", row.GridDatas.Select(g => g.GameCharData.Letter + ":" + g.GridState));
    }

    [Fact]
    public void AShortRowWaitsANonWordChangesNothingAndTheAnswerWins()
    {
        PlayController2UI ui = Load(1);
        Assert.Equal(WordState.Unfinish, Type(ui, "CA").WordState);
        UseKeyData wrong = Type(ui, "OCE");
        Assert.Equal(WordState.Wrong, wrong.WordState);
        Assert.Empty(wrong.RecordDatas);
        Assert.Empty(states);
        Assert.Equal(WordState.Win, Type(ui, "CAT").WordState);
        Assert.Equal(new[] { GameState.Win }, states);
        Assert.True(ui.IsFinishGame());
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
        // The letters of NOT_USE tiles, sorted. Here those are A, P and R, which were only ever
        // Unuse. E stays out even though one E in SPREE is Unuse.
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
        // SUN has three slots: slot 0 is shown from the start and the two hints revealed 1 and 2,
        // so nothing is left.
        Assert.False(ui.Hint().IsSuc);
        Assert.All(ui.GetGameShowData(), s => Assert.NotNull(s.HintData));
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
        // IDs and states are compared in tile order, so the shuffled order must come back from the
        // save as well.
        Assert.Equal(saved.GameInputDatas.Select(t => t.GameCharData.ID + "" + t.State), restored.GameInputDatas.Select(t => t.GameCharData.ID + "" + t.State));
        Assert.Equal(saved.GameRecordDatas.Select(Row), restored.GameRecordDatas.Select(Row));
        Assert.Equal('C', restored.GameShowDatas[0].HintData.CharData.Letter);
        Assert.False(Load(1, save).IsFinishGame());

        // After a win the last level's save is handed to the next level, which starts fresh.
        GameInitLayoutData next = Load(2, save).GetWordMap();
        Assert.Empty(next.GameRecordDatas);
        Assert.All(next.GameShowDatas, s => Assert.Null(s.HintData));
        // Comparing against Current shows that a correct word on level 2 counts as Current when
        // typed on a board loaded from level 1's save.
        Assert.Equal(WordState.Current, Type(Load(2, save), "DOG").WordState);

        // A won level's save restores as finished (PlayGame then opens a fresh board).
        PlayController2UI won = Load(1);
        Type(won, "CAT");
        Assert.True(Load(1, won.GetSaveData()).IsFinishGame());
    }
}
