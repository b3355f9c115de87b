namespace BrivaRix.CallaVikView.View
{
    /// <summary>
    /// Tone of a chapter's background; the chapter's ThemeType number is cast to it (0 Light, 1 Dark).
    /// </summary>
    public enum BackgroundType
    {
        Light = 0,
        Dark = 1,
    }

    /// <summary>
    /// Sprite kinds the play view asks BoundResourcesManager for.
    /// </summary>
    public enum SpriteType
    {
        RecordNoLatterBG,
        RecordLetterNotCorrectPosBG,
        RecordLetterCorrectBG,
        CommonBlack1,
        CommonBlack2,
        ShowLetterBG,
        InputNotUseBG,
        InputNommalBG,
        InputBigBG,
        RecordBigBG,
        RecordMiniBG,
        ShowBigBG,
        ShowTipBG,
        Hint,
        Shuffle,
        MaskImage,
        HandPointUp,
        HandPointDown,
    }

    /// <summary>
    /// Effect kinds; also set on BtnAniController in the prefabs, so the numbers stay as listed (0..9).
    /// </summary>
    public enum ParticleType
    {
        Wrong = 0,
        Show = 1,
        ShowExistExtraWord = 2,
        HintAni = 3,
        Hint = 4,
        CurInput = 5,
        Current = 6,
        ClickEffect = 7,
        ArrowEffect = 8,
        RVEffect = 9,
    }

    /// <summary>
    /// Text entries of the play view (TextData/Play.json).
    /// </summary>
    public enum TextContentType
    {
        WrongTipContent,
        UnuseTitle,
        UnuseContent,
        WrongSiteTitle,
        WrongSiteContent,
        CorrectTitle,
        CorrectContent,
        ShowGridNormal,
        ShowGridHint,
        RVTipContent,
        TipNormal,
        TipUnuse,
        GuideTip,
        RecordRight,
        RecordWrong,
        RecordWrongSite,
    }

    /// <summary>
    /// Sounds of the play view.
    /// </summary>
    public enum GameSoundType
    {
        BG,
        Click1,
        Click2,
        Click3,
        Click4,
        Click5,
        Click6,
        Wrong,
        Current,
        Extra,
        Shuffle,
        Hint,
    }
}
