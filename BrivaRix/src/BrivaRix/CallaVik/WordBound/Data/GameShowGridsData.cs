using System.Collections.Generic;
namespace BrivaRix.CallaVik.WordBound.Data {
    /// <summary>
    /// 展示格子: one slot per letter of the word.
    /// </summary>
    public class GameShowGridsData {
        public List<GameGridShowData> ShowDatas { get; set; } = new List<GameGridShowData>();
    }
}
