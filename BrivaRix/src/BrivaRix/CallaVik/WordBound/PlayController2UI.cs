/*
 * Wraps a per-level game controller obtained from the PlayControllerSDK singleton and turns its
 * state into data objects for the UI. One of the two Init overloads must run before any other
 * member, because every other method reads playTool. GetWordMap, UseKey, Hint and Shuffle each
 * call into the controller and then fill a fresh result object with its current input grid, show
 * grid and record lists. RegisterGameStateCall stores the callback that UseKey invokes directly
 * when a key input wins the level, so it must be registered before a winning UseKey.
 */
using BrivaRix.CallaVik.WordBound.Data;
using System;
using System.Collections.Generic;
namespace BrivaRix.CallaVik.WordBound {
    public class PlayController2UI {
        //关卡编号
        public int LevelID { get; private set; }
        public int MaxLevelID { get; private set; }
        //游戏配置层
        private PlayController playTool;
        public LevelConfigData LevelConfigData { get; private set; }

        /// <summary>
        /// Holds the single callback from RegisterGameStateCall; the only call made on it is from
        /// UseKey with GameState.Win.
        /// </summary>
        private Action<global::GameState> callBack;

        public PlayController2UI() {
        }

        /// <summary>
        /// Starts the level from scratch. LevelConfigData is taken from the controller after it is
        /// created, so it always matches the loaded level.
        /// </summary>
        public void Init(int tempLevelId, int maxLevelId) {
            LevelID = tempLevelId;
            MaxLevelID = maxLevelId;
            playTool = Singleton<PlayControllerSDK>.Instance.GetPlayController(LevelID);

            this.LevelConfigData = playTool.ConfigData;
        }



        #region 存储器使用
        /// <summary>
        /// GetMaxSaveData returns this value whenever the current level is not the maximum level.
        /// </summary>
        string saveDat = string.Empty;
        public bool IsFinishGame()
        {
            return playTool.IsFinishGame();
        }

        /// <summary>
        /// Same as the plain Init, but passes the save string to GetPlayController so the
        /// controller can restore progress for this level.
        /// </summary>
        public void Init(int tempLevelId, int maxLevelId, string saveData) {
            LevelID = tempLevelId;
            MaxLevelID = maxLevelId;
            playTool = Singleton<PlayControllerSDK>.Instance.GetPlayController(LevelID, saveData);
            this.LevelConfigData = playTool.ConfigData;
        }

        #endregion
        /// <summary>
        /// Linear scan that stops at the first entry whose LetterID matches; an empty list gives
        /// false.
        /// </summary>
        private bool CharDataIncludesTheLetter(List<GameCharData> charDatas, int letterID) {
            bool issuc = false;
            for (int i = 0; i < charDatas.Count; i++) {
                if (charDatas[i].LetterID == letterID) {
                    issuc = true;
                    break;
                }
            }
            return issuc;
        }

        /// <summary>
        /// Matches by ID and returns the list's own entry, not the argument; null when nothing
        /// matches or the list is empty.
        /// </summary>
        private GameCharData GetCharData(GameCharData data, List<GameCharData> charDatas) {
            GameCharData charData = null;
            for (int i = 0; i < charDatas.Count; i++) {
                if (charDatas[i].ID == data.ID) {
                    charData = charDatas[i];
                    break;
                }
            }
            return charData;
        }


        #region ProcessEvent
        /// <summary>
        /// 获取初始化地图
        /// </summary>
        public GameInitLayoutData GetWordMap() {
            
                GameInitLayoutData data = new GameInitLayoutData();
                // Only Extra-state records are passed on, capped at RecordLength.
                data.GameRecordDatas = this.GetExtraRecord(playTool.GameRecordData.RecordData, playTool.RecordLength);
                data.GameInputDatas = playTool.GameInputGridsData.InputsDatas;
                data.GameShowDatas = playTool.GameShowGridsData.ShowDatas;
                data.RecordLength = playTool.RecordLength;
                data.WordLength = playTool.WordLength;
            return data;
        }

        /// <summary>
        /// 结算数据
        /// </summary>
        /// <returns></returns>
        public SettleData GetSettleData() {
            SettleData settleData = new SettleData();
            settleData.Word = this.LevelConfigData.Word;
            return settleData;
        }

        /// <summary>
        /// 使用键盘字母
        /// </summary>
        public UseKeyData UseKey(List<int> letterKeyList) {
            UseKeyData useKeyData = new UseKeyData();
           
                // TryKey runs first so that every field read below reflects the board after this
                // input.
                useKeyData.WordState = playTool.TryKey(letterKeyList);
                useKeyData.RecordDatas = this.GetExtraRecord(playTool.GameRecordData.RecordData, playTool.RecordLength);
                useKeyData.GameInputDatas = playTool.GameInputGridsData.InputsDatas;
                useKeyData.GameShowDatas = playTool.GameShowGridsData.ShowDatas;
                useKeyData.GameLastShowDatas = playTool.GetLastShowData;
                // The callback runs synchronously, before the result is returned to the caller.
                if (useKeyData.WordState == WordState.Win) {
                    callBack.Invoke(global::GameState.Win);
                }
            return useKeyData;
        }

        /// <summary>
        /// 提示功能
        /// </summary>
        public GameHintData Hint() {
            GameHintData gameHintData = new GameHintData();
            bool issuc = false;
            // Looks for any hint entry that is neither already hinted nor hinted by default; if
            // none is left, the controller's Hint is not called and IsSuc is never set here.
            for (int i = 0; i < playTool.HintData.Count; i++) {
                if (playTool.HintData[i].IsHint == false && playTool.HintData[i].IsDefaultHint == false) {
                    issuc = true;
                    break;
                }
            }
            if (issuc) {
                playTool.Hint();
                
                // After the hint, picks the hinted or default-hinted entry with the largest
                // HintIndex. For example, with entries at HintIndex 0 (default), 3 and 1, the
                // entry at 3 fills TipDic and ShowGridID. Because the comparison is strict, the
                // first entry found wins a tie.
                int max = int.MinValue;
                for (int i = 0; i < playTool.HintData.Count; i++) {
                    if (playTool.HintData[i].IsHint == true || playTool.HintData[i].IsDefaultHint == true) {
                        if (max < playTool.HintData[i].HintIndex) {
                            max = playTool.HintData[i].HintIndex;
                            gameHintData.IsSuc = true;
                            gameHintData.TipDic = playTool.HintData[i];
                            gameHintData.ShowGridID = playTool.HintData[i].ShowIndexID;
                        }
                    }
                }
            }

            // The show grid is returned whether or not a hint was applied.
            gameHintData.GameShowDatas = playTool.GameShowGridsData.ShowDatas;
            return gameHintData;
        }

        /// <summary>
        /// 打乱功能
        /// </summary>
        public ShuffleData Shuffle() {
            // Shuffles before reading the input grid, so the returned grid is the shuffled one;
            // IsSuc is left for the caller to set.
            playTool.Shuffle();
            ShuffleData shuffleData = new ShuffleData();
            
            shuffleData.GameInputDatas = playTool.GameInputGridsData.InputsDatas; 
            return shuffleData;
        }

        public List<GameGridShowData> GetGameShowData()
        {
            return playTool.GameShowGridsData.ShowDatas;
        }
        #endregion

        #region 进度保存

        public string GetSaveData()
        {
            return playTool.GetSaveData();
        }

        /// <summary>
        /// Returns the live controller state only while the current level is the maximum level;
        /// otherwise it returns saveDat.
        /// </summary>
        public string GetMaxSaveData()
        {
            string str = saveDat;
            if (MaxLevelID == LevelID)
            {
                str = playTool.GetSaveData();
            }
            return str;
        }

        #endregion

        /// <summary>
        /// Re-initialises the existing controller with the given config and save string and returns
        /// the controller's result. LevelConfigData keeps the value set by Init.
        /// </summary>
        public bool SetSaveData(LevelConfigData configData, string data)
        {
            return playTool.Init(configData, data);
        }

        /// <summary>
        /// Replaces any earlier callback; only one is held.
        /// </summary>
        public void RegisterGameStateCall(Action<global::GameState> call) {
            callBack = call;
        }

        #region getLastInputData
        //处理最近的输入
        private List<GameRecordData> GetExtraRecord(List<GameRecordData> allData, int max) {
            List<GameRecordData> tempData = new List<GameRecordData>();
            for (int i = 0; i < allData.Count; i++) {
                if (allData[i].WordState == WordState.Extra) {
                    tempData.Add(allData[i]);
                    if (tempData.Count >= max) {
                        break;
                    }
                }
            }
            return tempData;
        }
        #endregion
    }
}
