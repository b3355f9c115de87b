namespace BrivaRix.Common.Enum
{
    /// <summary>
    /// 界面流程类型
    /// </summary>
    public enum GameUIType
    {
        /// <summary>
        /// 开始界面-章节界面-关卡
        /// </summary>
        STARTUI_PACKUI_LEVELUI,
        /// <summary>
        /// 开始界面-关卡
        /// </summary>
        STARTUI_LEVELUI
    }
}
