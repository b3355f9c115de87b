/*
 * Drives one word-puzzle session, linking the game-wide IGameController, the play view and a
 * PlayController2UI for each level. Init(IGameController) must run before PlayGame: it supplies
 * gameController and restores curSave from stored JSON. PlayGame then loads the level, possibly
 * from the max-level save, shows the window and starts the timer. UseKey, Hint and Shuffle from
 * the view go through to playSDK, and items are spent against gameController. A winning UseKey
 * calls Finish, which logs analytics and runs the settle coroutine. GetSaveString and SaveData
 * write the progress back as JSON, for example when the view closes.
 */
using UnityEngine;
using BrivaRix.CallaVik.WordBound;
using BrivaRix.Common.Interface;
using BrivaRix.Common.Enum;
using BrivaRix.Analytics;
using System;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// 游戏过程控制器
/// 传入关卡的配置
/// </summary>
public partial class PlayController : IWordBound2UIController,IPlayController
{
	#region 数值
	/// <summary>
	/// 结束等待时间
	/// </summary>
	public const float END_WAITING_TIME = 1.5f;
	/// <summary>
	/// Guards the one-time setup of the SDK and the guide; the flag is per instance.
	/// </summary>
	bool isLoad = false;
	/// <summary>
	/// 游戏SDK存储器
	/// </summary>
	SaveData curSave = new SaveData();
	/// <summary>
	/// 游戏数据
	/// </summary>
	private PlayController2UI playSDK;
	#endregion
	#region 组件
	/// <summary>
	/// 游戏界面
	/// </summary>
	private IPlayViewController playWin;
	/// <summary>
	/// 游戏总控制器
	/// </summary>
	private IGameController gameController;
	public IGameController GameController { get { return gameController; } }
	#endregion
	/// <summary>
	/// Both times are in Time.realtimeSinceStartup seconds; endTime is set only in Finish on a win.
	/// </summary>
	public float startTime;
	public float endTime;
	/// <summary>
	/// 上次累计的时间
	/// </summary>
	public float lastPlayTime;
	//当前游戏关卡
	private int curLevelID;
	//最大解锁游戏关卡数
	private int maxLevelID;
	private int lastCurLevel;
	private int lastCurMaxLevel;
	/// <summary>
	 /// 构造器
	/// </summary>
	/// <param name="ctrl"></param>
    public PlayController(IPlayViewController ctrl)
    {
		// Init runs first so the SDK is configured before this controller registers with the view,
		// the save manager and the resource manager.
		Init();
        this.playWin = ctrl;
        this.playWin.SetPlayController(this);
        MonoSingleton<PlaySaveMgr>.Instance.SetPlayController(this);
        BrivaRix.CallaVikView.View.BoundResourcesManager.InitController(this);
    }

    private GameInitLayoutData LoadLevel(int targetLevelId, int maxLevelId)
    {
        return LoadLevel(targetLevelId, maxLevelId,null);
    }
    /// <summary>
    /// Registers Finish before Init, so a winning UseKey reaches it. The save string is used only
    /// when the target is the max level and the string is non-empty; otherwise the level starts
    /// fresh. Calling Init again does nothing after the first load.
    /// </summary>
    private GameInitLayoutData LoadLevel(int targetLevelId, int maxLevelId,string saveData)
    {
        Init();
        BrivaRix.CallaVikView.View.BoundResourcesManager.CurLevelID = targetLevelId;
        playSDK = new PlayController2UI();
        playSDK.RegisterGameStateCall(Finish);
        if (targetLevelId == maxLevelId && !string.IsNullOrEmpty(saveData))
        {
            playSDK.Init(targetLevelId, maxLevelId,saveData);
        }
        else
        {
            playSDK.Init(targetLevelId, maxLevelId);
        }

        return playSDK.GetWordMap();
    }

	public void Init(){
		if (!isLoad) {
            BrivaRix.CallaVik.WordBound.Singleton<PlayControllerSDK>.Instance.Init("GameConifg/PlayData_"+HiStudioGames.App.AppService.AppId);
            Singleton<GuideController>.Instance.Init();
            isLoad = true;
		}
	}
    /// <summary>
    /// 玩游戏~~
    /// </summary>
    public void PlayGame()
    {
		curLevelID = gameController.CurrentLevelId;
		maxLevelID = gameController.MaxLevelId;  
       
		// Passes the max-level save whenever one exists; LoadLevel still ignores it unless the
		// current level is the max level.
		if (curSave.LevelMaxSaveData == null || string.IsNullOrEmpty(curSave.LevelMaxSaveData.PlaySave))
		{
			LoadLevel(curLevelID, maxLevelID);
		}else{
			LoadLevel(curLevelID, maxLevelID, curSave.LevelMaxSaveData.PlaySave);
		}

		// If the restored state is already finished, the level is loaded again without save data.
		if (playSDK.IsFinishGame())
		{
			LoadLevel(curLevelID, maxLevelID);
		}
	
		playWin.ShowWindow();

		startTime = Time.realtimeSinceStartup;
		// Picks the carried time: the current save's time if its LevelID matches, otherwise the
		// max save's time if that matches, otherwise 0. For example, with a current save for level
		// 7 at 40 s and a max save for level 9 at 12 s, playing level 9 gives 12.
		if(curSave.LevelCurSaveData!=null && !string.IsNullOrEmpty(curSave.LevelCurSaveData.PlaySave)){
			if(curSave.LevelCurSaveData.LevelID == curLevelID || curSave.LevelMaxSaveData.LevelID == curLevelID){
				if(curSave.LevelCurSaveData.LevelID == curLevelID){
					lastPlayTime = curSave.LevelCurSaveData.PlayTime;
				}else if(curSave.LevelMaxSaveData.LevelID == curLevelID){
					lastPlayTime = curSave.LevelMaxSaveData.PlayTime;
				}
			}else{
				lastPlayTime =0;
			}
		}else{
			lastPlayTime = 0;
		}

		GTAStartLevel ();
    }



    #region IPlayController
	/// <summary>
	/// 初始化
	/// </summary>
	/// <param name="gameController"></param>
	public void Init(IGameController gameController){
        this.gameController = gameController;        
		try{
			string tempData = gameController.GetPlayData();
			curSave = Newtonsoft.Json.JsonConvert.DeserializeObject<SaveData> (tempData, new Newtonsoft.Json.JsonSerializerSettings () { TypeNameHandling = Newtonsoft.Json.TypeNameHandling.None });
            Singleton<GuideController>.Instance.SetSaveData(curSave.GuideSaveData);
			if(curSave.LevelCurSaveData!=null && !string.IsNullOrEmpty(curSave.LevelCurSaveData.PlaySave)){
				lastPlayTime = curSave.LevelCurSaveData.PlayTime;
			}
		}catch(System.Exception){
			curSave = new SaveData ();
			lastPlayTime = 0;
		}
    }
    public int Coin
    {
        get{ return this.gameController.ItemCount(ItemIDType.Test_Coin);}
    }
	public int CurrentLevelId{
		get{ return this.gameController.CurrentLevelId;}
		// Assignments are ignored; the value always comes from gameController.
		set{
			
		}
	}
		
	public string CurrentTheme { get; }

	public int HintCount{ get{ return this.gameController.ItemCount (ItemIDType.C_Hint);}}
    public int HintCost { get { return this.gameController.ItemCost(ItemIDType.C_Hint);} set { } }
	public int SuperHintCount{ get{ return this.gameController.ItemCount (ItemIDType.C_SuperHint);}}
	public int SuperHintCost { get { return this.gameController.ItemCost(ItemIDType.C_SuperHint);}}
	public int ShuffleCount{ get{ return this.gameController.ItemCount (ItemIDType.C_Shuffle);}}
	public int ShuffleCost { get { return this.gameController.ItemCost(ItemIDType.C_Shuffle);}}
	public int Cule{ get{ return this.gameController.ItemCount (ItemIDType.C_Cule);}}
	public int CuleCost { get { return this.gameController.ItemCost(ItemIDType.C_Cule);}}
	public float BannerHeight{ get { return this.gameController.BannerHeight; } }
	public int RVRewardCount{ get { return this.gameController.GetRewardAdRewardCount; } }
	public HiStudioGames.Ads.BannerPosition BannerType {
		get { return gameController.BannerType; }
	}
	public bool IsBannerShow {
		get { return gameController.IsBannerShow;}
	}
    /// <summary>
    /// 暂停
    /// </summary>
    public void PauseGame()
    {
        playWin.Pause(true);
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public void EndGame()
    {
        playWin.DestroyWindow();
    }

    /// <summary>
    /// 关闭游戏界面
    /// </summary>
    public void CloseView()
    {
        // Acts only while a level is loaded. It saves before clearing playSDK, because
        // GetSaveString builds fresh level data only while playSDK is set.
        if (playSDK != null)
        {
			SaveData ();
            playWin.DestroyWindow();
            playSDK = null;
        }
    }

    /// <summary>
    /// 检查是否有足够的钱使用提示
    /// </summary>
    /// <returns></returns>
    public bool isHasHintMoney()
    {
        // Compares the cost with coins only; owned hint items are not considered here, unlike
        // IsCanHint.
        return HintCost <= Coin;
    }
    /// <summary>
    /// 检查是否有足够的钱使用打乱
    /// </summary>
    /// <returns></returns>
    public bool isHasShuffleMoney()
    {
        return ShuffleCost <= Coin;
    }

    /// <summary>
    /// 广告是否能播放
    /// </summary>
    public bool IsCanPlayRV
    {
        get
        {
            return this.gameController.IsRewardVideoAvailable();
        }
    }
    #endregion




    #region IWordBound2UIController
	public List<string> Keys{
		get{ 
			List<string> keyList = new List<string>();
			// Returns a single-element list with the level's answer word; a level must be loaded.
			keyList.Add (GetSettleData().Word);
			return keyList;
		}
	}
	public string Clue{get{ return string.Empty;}}
	public bool IsShowClue{get { return false;}}
	public bool IsShowProcessBar{get{ return true;}}
	public WordBoundPlay.LevelCompleteUIType LevelCompleteUIType {get{ return WordBoundPlay.LevelCompleteUIType.GotRecord;}}
	public int GetLevelID() {
	    return CurrentLevelId;
	}

	public void RequestSystemTip(string targetName) {
    }
    /// <summary>
    /// 打开激励视频
    /// </summary>
    /// <param name="callback"></param>
    public void PlayRV(Action<HiStudioGames.Ads.RewardVideoStatus> callback)
    {        
        // A completed video grants RVRewardCount coins, plays the coin animation and logs the
        // gain. The caller's callback runs only when it is non-null and has a non-null Target, so
        // a delegate to a static method is never called.
        if (gameController.IsRewardVideoAvailable())
        {
            gameController.ShowRewardVideo((state) =>
            {
                if (state == HiStudioGames.Ads.RewardVideoStatus.COMPLETE)
                {
                    gameController.AddItem(ItemIDType.Test_Coin, RVRewardCount,GTAGoldGetType.GTA_Free);
                    playWin.FlyCoins(RVRewardCount);
					GTAGetItem(ItemIDType.Test_Coin,RVRewardCount);
                }
                if (callback != null && callback.Target != null)
                {
                    callback(state);
                }
            });
        }
        else if (callback != null && callback.Target != null)
        {
            callback(HiStudioGames.Ads.RewardVideoStatus.NOT_AVAILABLE);
        }
    }
    /// <summary>
    /// 简单保存
    /// </summary>
    public void Save()
    {
        SaveData();
    }
    /// <summary>
    /// 使用键盘字母
    /// </summary>
    /// <param name="keys"></param>
    /// <returns></returns>
    public UseKeyData UseKey(List<int> keys)
    {
        return playSDK.UseKey(keys);
    }


	/// <summary>
	/// 获得游戏网格布局
	/// </summary>
	/// <returns></returns>
	public GameInitLayoutData GetGameLayout()
	{       
		return playSDK.GetWordMap();
	}

    /// <summary>
    /// 使用提示
    /// </summary>
    /// <returns></returns>
    public GameHintData Hint()
    {
        
        GameHintData hintData = new GameHintData();
        hintData.IsSuc = false;
        // The hint is applied before payment. Payment is attempted only if the hint succeeded:
        // first an owned hint item is used, and if that fails one is bought and then used.
        if (IsCanHint())
        {
            hintData = playSDK.Hint();
            bool issuc = false;
            if (!issuc && hintData.IsSuc)
            {
                issuc  = this.gameController.UseItem(ItemIDType.C_Hint, 1);
            }
            if (!issuc  && hintData.IsSuc)
            {
                this.gameController.BuyItem(ItemIDType.C_Hint, 1);
                issuc = this.gameController.UseItem(ItemIDType.C_Hint, 1);

            }
        }

        return hintData;
    }

   /// <summary>
   /// Applies a hint with no item check and no spending.
   /// </summary>
   public GameHintData FreeHint()
    {
        return playSDK.Hint();
    }
    /// <summary>
    /// 是否可以提示
    /// </summary>
    /// <returns></returns>
    public bool IsCanHint()
    {
		// Requires an owned hint or enough coins, and at least one show cell whose HintData is
		// null.
		if (HintCount>0  || HintCost <= Coin )
        {
            for (int i = 0; i < playSDK.GetGameShowData().Count; i++)
            {
                if (playSDK.GetGameShowData()[i].HintData == null)
                    return true;
            }
        }        
        return false;
    }

    /// <summary>
    /// 使用打乱
    /// </summary>
    /// <returns>矩阵下标</returns>
    public ShuffleData Shuffle()
    {

        ShuffleData shuffleData = new ShuffleData();
        shuffleData.IsSuc = false;
        // Unlike Hint, payment comes before the shuffle: an owned item is tried first, then one is
        // bought and used. IsSuc is set true once this gate passes.
        if (ShuffleCount>0 || Coin >= ShuffleCost)
        {
            bool issuc = false;
            if (!issuc)
            {
                issuc = this.gameController.UseItem(ItemIDType.C_Shuffle, 1);
            }
            if (!issuc )
            {
                this.gameController.BuyItem(ItemIDType.C_Shuffle,  1);
                issuc = this.gameController.UseItem(ItemIDType.C_Shuffle,  1);
            }

            shuffleData = playSDK.Shuffle();
            shuffleData.IsSuc = true;
        }        

        return shuffleData;
    }

    public void ShowShop()
    {
        gameController.ShowGameViewUI("ShopUI");
    }

    /// <summary>
	/// 完成了单词的游戏
	/// </summary>
	public void Finish (GameState state)
	{
		// Only Win acts. GTAEndGame runs before endTime is set, so its time comes from the live
		// clock.
		if (state == GameState.Win) {
			//游戏结束
			GTAEndGame();
			endTime = Time.realtimeSinceStartup;
			this.playWin.EndGame ();
			int tempLevel = this.CurrentLevelId;
			lastCurLevel = gameController.CurrentLevelId;
			lastCurMaxLevel = gameController.MaxLevelId;
            AutoLoadNext (tempLevel);
		}
	}
	/// <summary>
	/// 插页广告
	/// </summary>
	void InsertAds(){
		if (gameController.IsInterstitialAvailable ()) {
			gameController.ShowInterstitial ((status) => {
				if (status != HiStudioGames.Ads.InterstitialStatus.SHOWED) {
					Debug.Log ("插屏播放状态:" + status);
				}
			});
		} else {
			Debug.Log ("插屏播放状态:没有准备好");
		}
	}
    /// <summary>
    /// 允许游戏
    /// </summary>
    /// <param name="curtempLevel"></param>
	public void AutoLoadNext(int curtempLevel){
		// The coroutine runs on the PlayViewController singleton.
		MonoSingleton<PlayViewController>.Instance.StartCoroutine (ShowSettleView (curtempLevel));
	}

	/// <summary>
	/// Marks the level complete at once, waits END_WAITING_TIME, plays the settle animation, waits
	/// SETTLE_MOVE_TIME plus two frames, then opens LevelCompleteUI and tries an interstitial.
	/// </summary>
	private IEnumerator ShowSettleView(int curtempLevel){
        gameController.LevelCompleted (CurrentLevelId);
		yield return new WaitForSeconds (END_WAITING_TIME);
		playWin.SettleAnimation ();
		yield return new WaitForSeconds (BrivaRix.CallaVikView.View.WordBoundPlayViewController.SETTLE_MOVE_TIME);
		yield return null;
		yield return null;
      	gameController.ShowGameViewUI("LevelCompleteUI");
		InsertAds ();
	}

	/// <summary>
    /// 获得结算界面数据
    /// </summary>
    /// <returns></returns>
    public SettleData GetSettleData()
    {
        // Worked example: startTime 100, endTime 160 and lastPlayTime 25 give 85 seconds.
        SettleData settleData = playSDK.GetSettleData();
        // The time adds the saved lastPlayTime, as PlayTime() does, and is clamped at zero.
        settleData.PlayTime = Mathf.Max(new float[]{endTime - startTime + lastPlayTime,0 , endTime - startTime + lastPlayTime});
        return settleData;
    }

    public LevelData GetLevelData(int levelID)
    {
        return gameController.GetLevel(levelID);
    }

    public ChapterBaseInfo GetChapterData(LevelData levelData)
    {
        return gameController.GetChapter(levelData);
    }

    #endregion

    #region 新手引导
    public void CheckGuide()
    {
        // Asks the guide controller to show a guide only for levels that have one.
        if(Singleton<GuideController>.Instance.OwnGuide(CurrentLevelId))
        {
            Singleton<GuideController>.Instance.TryShowGuide(CurrentLevelId);
        }
    }

    public bool IsHasGuide()
    {
        return Singleton<GuideController>.Instance.OwnGuide(CurrentLevelId);
    }

    public void TryFinishInputGuide()
    {
        Singleton<GuideController>.Instance.FinishStepGuide();
    }

    public void TryFinishShowGuide()
    {
        Singleton<GuideController>.Instance.FinishStepGuide();
    }

    public void TryFinishHintGuide()
    {
        Singleton<GuideController>.Instance.FinishStepGuide();
    }

    public void TryFinishRecordGuide()
    {
    }
    #endregion

    #region 存取记录
    /// <summary>
    /// With no level loaded, the existing saves are kept. Otherwise a current save is built from
    /// the live state, and it also becomes the max save when no max save exists or the level being
    /// played is the max level. For example, with a max save for level 9 while playing level 5, the
    /// level-9 save is kept. curSave is replaced before being serialized with
    /// TypeNameHandling.Objects.
    /// </summary>
    public string GetSaveString()
	{
		SaveData tempData = new SaveData ();
		if (playSDK == null) {
			tempData.LevelCurSaveData = curSave.LevelCurSaveData;
			tempData.LevelMaxSaveData = curSave.LevelMaxSaveData;
		} else {
			tempData.LevelCurSaveData = new LevelSaveData ();
			tempData.LevelCurSaveData.PlaySave = playSDK.GetSaveData ();
			tempData.LevelCurSaveData.PlayTime = PlayTime ();
			tempData.LevelCurSaveData.LevelID = this.curLevelID;

			if (curSave.LevelMaxSaveData == null || string.IsNullOrEmpty (curSave.LevelMaxSaveData.PlaySave)) {
				tempData.LevelMaxSaveData = tempData.LevelCurSaveData;
			} else if (playSDK.LevelID == playSDK.MaxLevelID) {
				tempData.LevelMaxSaveData = tempData.LevelCurSaveData;
			} else {
				tempData.LevelMaxSaveData = curSave.LevelMaxSaveData;
			}
		}
        tempData.GuideSaveData = Singleton<GuideController>.Instance.GetSaveData();
        curSave = tempData;
        string result = Newtonsoft.Json.JsonConvert.SerializeObject(curSave, new Newtonsoft.Json.JsonSerializerSettings() { TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Objects });
        return result;
	}

	/// <summary>
	/// 当前花费的时间
	/// </summary>
	/// <returns>The time.</returns>
	public float PlayTime(){
		// Worked example: startTime 100, current time 130 and lastPlayTime 20 give 50 seconds.
		return Time.realtimeSinceStartup-startTime+lastPlayTime;
	}

	/// <summary>
	/// 存储进度
	/// </summary>
	public void SaveData()
    {
        // Hands the JSON from GetSaveString to the game controller for storage; this also
        // refreshes curSave.
        gameController.SavePlayData(GetSaveString());
    }

	#endregion


}
public partial class PlayController
{
	#region GTA统计
	/// <summary>
	/// 游戏开始
	/// </summary>
	public void GTAStartLevel(){
		// Uses the level ids read in PlayGame to report whether the max level or an earlier one
		// was entered.
		if (curLevelID == maxLevelID) {
			GTAController.GTALevelEnterEvent (LevelBeginType.MaxLevel, curLevelID, Coin.ToString(), maxLevelID);
		} else {
			GTAController.GTALevelEnterEvent (LevelBeginType.OldLevel, curLevelID, Coin.ToString(), maxLevelID);
		}
	}
	/// <summary>
	/// 游戏结束
	/// </summary>
	public void GTAEndGame(){
		// Reports the play time rounded down to whole seconds.
		GTAController.GTALevelOutEvent(LevelEndType.Complete, Math.Floor(PlayTime()).ToString());
	}
	/// <summary>
	/// 道具的使用
	/// </summary>
	/// <param name="type">Type.</param>
	public void GTAUseItem(ItemIDType type,int itemLeft,int count = 1){
	}
	/// <summary>
	/// 获得道具
	/// </summary>
	/// <param name="type">Type.</param>
	public void GTAGetItem(ItemIDType type,int count){
		// The item type is sent as its integer value in text form.
		GTAController.GTAGetGoldEvent (((int)type).ToString(),count,GTAGoldGetType.GTA_Free);
	}
	#endregion

	/// <summary>
	/// 指南针功能
	/// </summary>
	public bool IsNeedPlayHint(){
		// Returns true only when the current level id is 3.
		return  this.curLevelID == 3;
	}

}
