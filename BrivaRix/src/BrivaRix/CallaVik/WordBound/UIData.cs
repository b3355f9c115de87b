/*
 * These result objects carry data from the game side to the play view: the starting layout, the
 * outcome of typing keys, a hint, a shuffle, and the settle data. They hold only flags and lists
 * of the board classes such as GameRecordData and GameGridShowData, with no logic of their own.
 */
using System.Collections.Generic;
namespace BrivaRix.CallaVik.WordBound {
    /// <summary>
    /// 初始化地图
    /// </summary>
    public class GameInitLayoutData {
        public List<GameRecordData> GameRecordDatas { get; set; }
        public List<GameGridInputData> GameInputDatas { get; set; }
        public List<GameGridShowData> GameShowDatas { get; set; }
        /// <summary>
        /// PlayController.RecordLength returns the word length, and the record window builds that
        /// many rows.
        /// </summary>
        public int RecordLength { get; set; }
        public int WordLength { get; set; }
    }

    /// <summary>
    /// 使用键盘字母的结果
    /// </summary>
    public class UseKeyData {
        public WordState WordState { get; set; }
        public List<GameRecordData> RecordDatas { get; set; }
        public List<GameGridInputData> GameInputDatas { get; set; }
        public List<GameGridShowData> GameShowDatas { get; set; }
        /// <summary>
        /// The full row as it was typed; PlayController keeps a copy like this before it empties
        /// the slots for the next row.
        /// </summary>
        public List<GameGridShowData> GameLastShowDatas { get; set; }
    }

    /// <summary>
    /// 提示结果
    /// </summary>
    public class GameHintData {
        public bool IsSuc { get; set; }
        public PlayHint TipDic { get; set; }
        public int ShowGridID { get; set; }
        public List<GameGridShowData> GameShowDatas { get; set; }
    }

    /// <summary>
    /// 打乱结果
    /// </summary>
    public class ShuffleData {
        /// <summary>
        /// True when the action took effect.
        /// </summary>
        public bool IsSuc { get; set; }
        public List<GameGridInputData> GameInputDatas { get; set; }
    }

    /// <summary>
    /// 结算数据
    /// </summary>
    public class SettleData {
        public string Word { get; set; }
        public float PlayTime { get; set; }
    }
}
