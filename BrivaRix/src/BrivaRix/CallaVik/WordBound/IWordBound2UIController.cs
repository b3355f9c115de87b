/*
 * Everything the play view asks of the game side goes through this contract: starting play, the
 * rewarded video (PlayRV reports through a callback with a RewardVideoStatus), the hint and
 * shuffle counts and costs, the coin balance, the guide steps, and the board actions Hint, Shuffle
 * and UseKey, which return the result objects defined in UIData.
 */
using System;
using System.Collections.Generic;
using HiStudioGames.Ads;
namespace BrivaRix.CallaVik.WordBound {
    /// <summary>
    /// 游戏界面调用的控制器
    /// </summary>
    public interface IWordBound2UIController {
        void PlayGame();
        int RVRewardCount { get; }
        void PlayRV(Action<RewardVideoStatus> callback);
        int HintCount { get; }
        int HintCost { get; }
        int ShuffleCount { get; }
        int ShuffleCost { get; }
        bool IsCanPlayRV { get; }
        int Coin { get; }
        bool IsHasGuide();
        void CheckGuide();
        bool IsNeedPlayHint();
        void TryFinishShowGuide();
        void TryFinishInputGuide();
        void TryFinishHintGuide();
        void TryFinishRecordGuide();
        bool IsCanHint();
        GameHintData Hint();
        bool isHasHintMoney();
        bool isHasShuffleMoney();
        void ShowShop();
        ShuffleData Shuffle();
        UseKeyData UseKey(List<int> keys);
        GameInitLayoutData GetGameLayout();
        void Save();
    }
}
