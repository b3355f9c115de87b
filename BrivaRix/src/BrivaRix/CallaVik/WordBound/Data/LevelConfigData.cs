using System.Collections.Generic;
namespace BrivaRix.CallaVik.WordBound.Data {
    /// <summary>
    /// 关卡配置, one entry of GameConifg/PlayData_&lt;AppId&gt;: the word, the letters of its tiles (each
    /// once), the slots revealed from the start and the other words accepted as guesses.
    /// </summary>
    public class LevelConfigData {
        public string Word { get; set; }
        public string Letters { get; set; }
        public List<int> DefaultHints { get; set; } = new List<int>();
        public List<string> Words { get; set; } = new List<string>();
    }
}
