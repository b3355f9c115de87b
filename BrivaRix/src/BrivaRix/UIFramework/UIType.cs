namespace BrivaRix.UIFramework
{
    /// <summary>
    /// 界面类型
    /// </summary>
    public enum UIType
    {
        Default,
        /// <summary>
        /// 全屏窗口
        /// </summary>
        UIWindowType,
        /// <summary>
        /// 弹窗
        /// </summary>
        UIDialogType
    }
}
