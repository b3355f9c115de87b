using BrivaRix.CallaVik.WordBound.Data;
using System.Collections.Generic;
using UnityEngine;
namespace BrivaRix.CallaVik.WordBound {
    /// <summary>
    /// Holds the level data and hands out one PlayController per level.
    /// </summary>
    public class PlayControllerSDK {
        private List<LevelConfigData> levels = new List<LevelConfigData>();

        /// <summary>
        /// Reads the level data text asset: a JSON array of LevelConfigData, level 1 first.
        /// </summary>
        public void Init(string configPath) {
            TextAsset asset = Resources.Load<TextAsset>(configPath);
            levels = Newtonsoft.Json.JsonConvert.DeserializeObject<List<LevelConfigData>>(asset.text);
        }

        public PlayController GetPlayController(int levelId) {
            return GetPlayController(levelId, null);
        }

        /// <summary>
        /// The save is applied only when it belongs to levelId; otherwise the level starts fresh.
        /// </summary>
        public PlayController GetPlayController(int levelId, string saveData) {
            PlayController playController = new PlayController(levelId);
            playController.Init(GetConfig(levelId), saveData);
            return playController;
        }

        private LevelConfigData GetConfig(int levelId) {
            // A level id past the data wraps around: with 30 levels, level 31 plays level 1's word again.
            int index = ((levelId - 1) % levels.Count + levels.Count) % levels.Count;
            return levels[index];
        }
    }
}
