namespace BrivaRix.CallaVik.WordBound {
    /// <summary>
    /// 单词判定结果; Win is the correct word (Current).
    /// </summary>
    public enum WordState {
        Unfinish,
        Current,
        Wrong,
        Extra,
        Win = Current,
    }

    /// <summary>
    /// 记录格子状态: right place, letter of the word elsewhere, letter not (or no more) in the word.
    /// </summary>
    public enum RecordState {
        Current,
        WrongSite,
        Unuse,
        RIGHT = Current,
        WRONG_POS = WrongSite,
        WRONG = Unuse,
    }

    /// <summary>
    /// 键盘格子状态; NOT_USE once a record row has shown the letter absent from the word.
    /// </summary>
    public enum InputState {
        NORMAL,
        NOT_USE,
    }
}
