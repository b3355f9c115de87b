using BrivaRix.CallaVik.WordBound.Data;
using System.Collections.Generic;
namespace BrivaRix.CallaVik.WordBound {
    /// <summary>
    /// 键盘格子
    /// </summary>
    public class GameGridInputData {
        public int InputGridID { get; set; }
        public GameCharData GameCharData { get; set; }
        public InputState State { get; set; }
    }

    /// <summary>
    /// 展示格子: the typed tile's letter or null; HintData once the slot's letter is revealed.
    /// </summary>
    public class GameGridShowData {
        public GameCharData GameCharData { get; set; }
        public PlayHint HintData { get; set; }
    }

    /// <summary>
    /// 记录格子
    /// </summary>
    public class GameGridRecordData {
        public int RecordGridID { get; set; }
        public GameCharData GameCharData { get; set; }
        public RecordState GridState { get; set; }
    }

    /// <summary>
    /// 一行记录: one grid per letter of the guess.
    /// </summary>
    public class GameRecordData {
        public WordState WordState { get; set; }
        public List<GameGridRecordData> GridDatas { get; set; } = new List<GameGridRecordData>();
    }

    /// <summary>
    /// 提示: one per slot of the word.
    /// </summary>
    public class PlayHint {
        public int ShowIndexID { get; set; }
        public GameCharData CharData { get; set; }
        public int HintIndex { get; set; }
        public bool IsHint { get; set; }
        public bool IsDefaultHint { get; set; }
    }

    public class GameInputGridsData {
        public List<GameGridInputData> InputsDatas { get; set; } = new List<GameGridInputData>();
    }

    /// <summary>
    /// 记录, newest first.
    /// </summary>
    public class GameRecordGridsData {
        public List<GameRecordData> RecordData { get; set; } = new List<GameRecordData>();
    }
}
