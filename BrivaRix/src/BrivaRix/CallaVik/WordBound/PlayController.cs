using BrivaRix.CallaVik.WordBound.Data;
using System;
using System.Collections.Generic;
namespace BrivaRix.CallaVik.WordBound {
    /// <summary>
    /// One level's board: tiles, slots, records and hints, and the rules that judge a typed row.
    /// </summary>
    public class PlayController {
        private static readonly Random random = new Random();
        //关卡编号
        public int LevelID { get; private set; }
        public LevelConfigData ConfigData { get; private set; }
        public GameInputGridsData GameInputGridsData { get; private set; }
        public GameShowGridsData GameShowGridsData { get; private set; }
        public GameRecordGridsData GameRecordData { get; private set; }
        public List<PlayHint> HintData { get; private set; }
        /// <summary>
        /// The last full row as it was typed.
        /// </summary>
        public List<GameGridShowData> GetLastShowData { get; private set; }
        public int WordLength { get { return ConfigData.Word.Length; } }
        /// <summary>
        /// The record panel shows as many rows as the word has letters (the view compares the record
        /// count with the word length).
        /// </summary>
        public int RecordLength { get { return WordLength; } }
        private bool isFinish = false;

        public PlayController(int levelId) {
            LevelID = levelId;
        }

        /// <summary>
        /// Builds a fresh board, then applies the save if it belongs to this level. Returns whether
        /// the save was applied.
        /// </summary>
        public bool Init(LevelConfigData configData, string data) {
            ConfigData = configData;
            isFinish = false;
            GameInputGridsData = new GameInputGridsData();
            GameShowGridsData = new GameShowGridsData();
            GameRecordData = new GameRecordGridsData();
            HintData = new List<PlayHint>();
            GetLastShowData = new List<GameGridShowData>();
            for (int i = 0; i < configData.Letters.Length; i++) {
                GameGridInputData input = new GameGridInputData();
                input.InputGridID = i;
                input.GameCharData = NewChar(i + 1, configData.Letters[i]);
                GameInputGridsData.InputsDatas.Add(input);
            }
            for (int i = 0; i < WordLength; i++) {
                PlayHint hint = new PlayHint();
                hint.ShowIndexID = i;
                hint.CharData = NewChar(0, configData.Word[i]);
                HintData.Add(hint);
                GameShowGridsData.ShowDatas.Add(new GameGridShowData());
            }
            for (int i = 0; i < configData.DefaultHints.Count; i++) {
                HintData[configData.DefaultHints[i]].IsDefaultHint = true;
                Reveal(HintData[configData.DefaultHints[i]]);
            }

            if (string.IsNullOrEmpty(data)) {
                return false;
            }
            PlaySave save = Newtonsoft.Json.JsonConvert.DeserializeObject<PlaySave>(data);
            if (save.LevelID != LevelID) {
                return false;
            }
            List<GameGridInputData> inputs = new List<GameGridInputData>();
            for (int i = 0; i < save.Tiles.Count; i++) {
                inputs.Add(GameInputGridsData.InputsDatas.Find(t => t.GameCharData.ID == save.Tiles[i]));
            }
            GameInputGridsData.InputsDatas = inputs;
            // Records are kept newest first, so they are replayed from the end.
            for (int i = save.Records.Count - 1; i >= 0; i--) {
                List<GameCharData> chars = new List<GameCharData>();
                foreach (char letter in save.Records[i]) {
                    chars.Add(inputs.Find(t => t.GameCharData.Letter == letter).GameCharData);
                }
                AddRecord(chars);
            }
            for (int i = 0; i < save.Hints.Count; i++) {
                HintData[save.Hints[i]].IsHint = true;
                Reveal(HintData[save.Hints[i]]);
            }
            isFinish = save.Finish;
            return true;
        }

        private GameCharData NewChar(int id, char letter) {
            GameCharData charData = new GameCharData();
            charData.ID = id;
            charData.Letter = letter;
            charData.LetterID = letter - 'A';
            return charData;
        }

        public bool IsFinishGame() {
            return isFinish;
        }

        #region 规则
        /// <summary>
        /// letterKeyList holds the ids of the tiles typed for the current row, in order.
        /// </summary>
        public WordState TryKey(List<int> letterKeyList) {
            List<GameCharData> chars = new List<GameCharData>();
            for (int i = 0; i < letterKeyList.Count && i < WordLength; i++) {
                chars.Add(GameInputGridsData.InputsDatas.Find(t => t.GameCharData.ID == letterKeyList[i]).GameCharData);
            }
            List<GameGridShowData> slots = GameShowGridsData.ShowDatas;
            if (chars.Count < WordLength) {
                for (int i = 0; i < slots.Count; i++) {
                    slots[i].GameCharData = i < chars.Count ? chars[i] : null;
                }
                return WordState.Unfinish;
            }

            // A full row is kept as typed and the slots are emptied for the next row.
            GetLastShowData = new List<GameGridShowData>();
            string word = string.Empty;
            for (int i = 0; i < slots.Count; i++) {
                GameGridShowData last = new GameGridShowData();
                last.GameCharData = chars[i];
                last.HintData = slots[i].HintData;
                GetLastShowData.Add(last);
                slots[i].GameCharData = null;
                word += chars[i].Letter;
            }
            if (word == ConfigData.Word) {
                isFinish = true;
                return WordState.Current;
            }
            if (!ConfigData.Words.Contains(word)) {
                return WordState.Wrong;
            }
            AddRecord(chars);
            return WordState.Extra;
        }

        /// <summary>
        /// Adds a record row for an accepted guess and greys the tiles of its letters absent from the
        /// word. A repeated letter is marked RIGHT or WRONG_POS no more times than the word holds it.
        /// </summary>
        private void AddRecord(List<GameCharData> chars) {
            string answer = ConfigData.Word;
            // Letters of the word not matched in place, left for WRONG_POS.
            Dictionary<char, int> left = new Dictionary<char, int>();
            for (int i = 0; i < answer.Length; i++) {
                if (chars[i].Letter != answer[i]) {
                    left[answer[i]] = left.ContainsKey(answer[i]) ? left[answer[i]] + 1 : 1;
                }
            }
            GameRecordData record = new GameRecordData();
            record.WordState = WordState.Extra;
            for (int i = 0; i < chars.Count; i++) {
                GameGridRecordData grid = new GameGridRecordData();
                grid.RecordGridID = i;
                grid.GameCharData = chars[i];
                char letter = chars[i].Letter;
                if (letter == answer[i]) {
                    grid.GridState = RecordState.RIGHT;
                } else if (left.ContainsKey(letter) && left[letter] > 0) {
                    grid.GridState = RecordState.WRONG_POS;
                    left[letter]--;
                } else {
                    grid.GridState = RecordState.WRONG;
                }
                if (answer.IndexOf(letter) < 0) {
                    GameInputGridsData.InputsDatas.Find(t => t.GameCharData.Letter == letter).State = InputState.NOT_USE;
                }
                record.GridDatas.Add(grid);
            }
            GameRecordData.RecordData.Insert(0, record);
        }
        #endregion

        #region 提示和打乱
        /// <summary>
        /// Reveals the first slot not yet revealed, with the highest HintIndex so far. Does nothing
        /// when every slot is revealed.
        /// </summary>
        public void Hint() {
            PlayHint hint = HintData.Find(h => !h.IsHint && !h.IsDefaultHint);
            if (hint != null) {
                hint.IsHint = true;
                Reveal(hint);
            }
        }

        private void Reveal(PlayHint hint) {
            int max = 0;
            for (int i = 0; i < HintData.Count; i++) {
                max = Math.Max(max, HintData[i].HintIndex);
            }
            hint.HintIndex = max + 1;
            GameShowGridsData.ShowDatas[hint.ShowIndexID].HintData = hint;
        }

        /// <summary>
        /// The same tiles in a new order; each tile keeps its id.
        /// </summary>
        public void Shuffle() {
            List<GameGridInputData> old = GameInputGridsData.InputsDatas;
            List<GameGridInputData> tiles = new List<GameGridInputData>(old);
            do {
                for (int i = tiles.Count - 1; i > 0; i--) {
                    int j = random.Next(i + 1);
                    GameGridInputData temp = tiles[i];
                    tiles[i] = tiles[j];
                    tiles[j] = temp;
                }
            } while (IsSameOrder(old, tiles));
            GameInputGridsData.InputsDatas = tiles;
        }

        private bool IsSameOrder(List<GameGridInputData> a, List<GameGridInputData> b) {
            for (int i = 0; i < a.Count; i++) {
                if (a[i] != b[i]) {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region 进度保存
        /// <summary>
        /// The board as a string: its level, the tile order, the record words (newest first), the
        /// slots revealed by Hint in order, and whether it is solved. Tile states follow from the records.
        /// </summary>
        public string GetSaveData() {
            PlaySave save = new PlaySave();
            save.LevelID = LevelID;
            save.Finish = isFinish;
            for (int i = 0; i < GameInputGridsData.InputsDatas.Count; i++) {
                save.Tiles.Add(GameInputGridsData.InputsDatas[i].GameCharData.ID);
            }
            for (int i = 0; i < GameRecordData.RecordData.Count; i++) {
                string word = string.Empty;
                foreach (GameGridRecordData grid in GameRecordData.RecordData[i].GridDatas) {
                    word += grid.GameCharData.Letter;
                }
                save.Records.Add(word);
            }
            List<PlayHint> hints = HintData.FindAll(h => h.IsHint);
            hints.Sort((a, b) => a.HintIndex.CompareTo(b.HintIndex));
            for (int i = 0; i < hints.Count; i++) {
                save.Hints.Add(hints[i].ShowIndexID);
            }
            return Newtonsoft.Json.JsonConvert.SerializeObject(save);
        }

        private class PlaySave {
            public int LevelID;
            public List<int> Tiles = new List<int>();
            public List<string> Records = new List<string>();
            public List<int> Hints = new List<int>();
            public bool Finish;
        }
        #endregion
    }
}
