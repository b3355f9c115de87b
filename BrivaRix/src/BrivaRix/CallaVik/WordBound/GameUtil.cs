namespace BrivaRix.CallaVik.WordBound {
    public static class GameUtil {
        /// <summary>
        /// LetterID 0 is 'A', 25 is 'Z'.
        /// </summary>
        public static char GetChar(int letterId) {
            return (char)('A' + letterId);
        }
    }
}
