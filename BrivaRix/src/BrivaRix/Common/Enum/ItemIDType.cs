namespace BrivaRix.Common.Enum
{
    /// <summary>
    /// 道具ID，与动态参数中的道具配置编号一致
    /// </summary>
    public enum ItemIDType
    {
        /// <summary>
        /// 金币
        /// </summary>
        GOLD = 1,
        Gold = GOLD,
        Test_Coin = GOLD,
        IAP_VALUE = GOLD,
        /// <summary>
        /// 提示
        /// </summary>
        C_Hint = 2,
        /// <summary>
        /// 打乱
        /// </summary>
        C_Shuffle = 3,
        /// <summary>
        /// 去广告
        /// </summary>
        IAPAD = 4,
        REMOVEADS_VALUE = IAPAD,
        /// <summary>
        /// 超级提示
        /// </summary>
        C_SuperHint = 5,
        /// <summary>
        /// 线索
        /// </summary>
        C_Cule = 6
    }
}
