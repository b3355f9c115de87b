namespace BrivaRix.Analytics
{
    /// <summary>
    /// 进入关卡的类型
    /// </summary>
    public enum LevelBeginType
    {
        MaxLevel,
        OldLevel
    }

    /// <summary>
    /// 离开关卡的类型
    /// </summary>
    public enum LevelEndType
    {
        Complete
    }
}
