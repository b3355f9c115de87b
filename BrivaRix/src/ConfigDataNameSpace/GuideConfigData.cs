namespace ConfigDataNameSpace
{
    /// <summary>
    /// 新手引导配置数据
    /// </summary>
    public class GuideConfigData
    {
        /// <summary>
        /// id
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 目标关卡id
        /// </summary>
        public int TargetLevelId { get; set; }

        /// <summary>
        /// 事件类型
        /// </summary>
        public int EventType { get; set; }

        /// <summary>
        /// 关闭方式
        /// </summary>
        public int CloseType { get; set; }

        /// <summary>
        /// 对白信息
        /// </summary>
        public string TalkInfo { get; set; }

        /// <summary>
        /// CloseButtonInfo信息
        /// </summary>
        public string CloseButtonInfo { get; set; }

        /// <summary>
        /// 是否有背景
        /// </summary>
        public int IsHasBG { get; set; }


        /// <summary>
        /// 移动层的id
        /// </summary>
        public string MoveLayerCellId { get; set; }

        /// <summary>
        /// 对话的位置
        /// </summary>
        public string CoversationPosition { get; set; }

        /// <summary>
        /// 小白重目标单元格的id
        /// </summary>
        public int HandTargetCellId { get; set; }

        /// <summary>
        /// 发钱的钱数
        /// </summary>
        public int SendMoneyCount { get; set; }

        /// <summary>
        /// 完成状态
        /// </summary>
        public int FinishState { get; set; }
    }
}
