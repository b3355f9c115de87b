namespace BrivaRix.CallaVik.WordBound.Data {
    /// <summary>
    /// 字母数据: ID is unique per tile, GameUtil.GetChar(LetterID) == Letter.
    /// </summary>
    public class GameCharData {
        public int ID { get; set; }
        public int LetterID { get; set; }
        public char Letter { get; set; }
    }
}
