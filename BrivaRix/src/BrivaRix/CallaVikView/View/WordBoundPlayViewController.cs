/*
 * Drives the play screen of a letter-guessing word game. It takes layout data from an
 * IWordBound2UIController and hands it to the record, show and input sub-controllers. Each letter
 * tap, clear, hint, shuffle or rewarded-video request becomes a call on that controller, followed
 * by sounds, tweens and refreshes. Player actions pass through IsCanTouch, which needs a zero lock
 * counter, no pause and no ended game; every action raises the counter and a callback or coroutine
 * lowers it. InitAsync must run before play: it tears down the previous round, resets locks and
 * animations, requests the layout and builds the top bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;
using BrivaRix.UIFramework;
using BrivaRix.CallaVik.WordBound;
using HiStudioGames.Ads;
using BrivaRix.HiBase.Common;
using BrivaRix.CallaVik.View;
using BrivaRix.CallaVik.View.Data;

namespace BrivaRix.CallaVikView.View
{
    public class WordBoundPlayViewController : BrivaRix.UIFramework.UIWindowBase
    {
        /// <summary>
        /// Seconds a finished guess stays fully shown before the correct, wrong or extra result is
        /// played.
        /// </summary>
        public const float WAITING_ANSWER_TIME = 0.5f;
        /// <summary>
        /// Passed to SetCurInput after a correct or wrong word as a cursor position far past any
        /// slot, since SetSizeAndScale handles only words of 3 to 6 letters.
        /// </summary>
        public const int CLEAN_NUM = 1000;
        public const float RECORD_MOVE_TIME = 0.2f;
        public const float SHUFFLE_MOVE_TIME = 0.5f;
        public const float HINT_MOVE_TIME = 0.6f;
        public const float HINT_WAIT_TIME = 0.6f;
        /// <summary>
        /// Distance in anchored units that each settle widget travels, up for moveUpList and down
        /// for moveDownList, over SETTLE_MOVE_TIME.
        /// </summary>
        public const float SETTLE_MOVE_SPEED = 150;
        public const float SETTLE_MOVE_TIME = 0.4f;

        [SerializeField]
        private Canvas canvas;
        [SerializeField]
        private Canvas gameCanvas;
        [SerializeField]
        private Canvas mostCanvas;
        [SerializeField]
        private RecordWindowController recordCtrl;
        [SerializeField]
        private ShowWindowController showCtrl;
        [SerializeField]
        private InputWindowController inputCtrl;
        [SerializeField]
        private WrongTipController wrongTipController;
        [SerializeField]
        private BannerAdapterMove bannerMove;
        [SerializeField]
        private ShuffleBtnController shuffleCtrl;
        [SerializeField]
        private HintBtnController hintCtrl;
        [SerializeField]
        private RVBtnController rvCtrl;
        [SerializeField]
        private RecordTipController tipController;

        [SerializeField]
        private RectTransform topTipsUIPoint;
        /// <summary>
        /// Created once by ShowTopTipsUI on the first InitAsync and reused for later rounds; it
        /// shows the coin count and can block its own buttons.
        /// </summary>
        private TopTipsUI topTipsUI;
        [SerializeField]
        private RectTransform scalePoint;
        [SerializeField]
        private RectTransform scalePointParent;

        /// <summary>
        /// Letters per word for the current level; it picks the scale in SetSizeAndScale and is
        /// compared with the previous record count in the Extra branch.
        /// </summary>
        private int wordLength;
        private int recordLength;
        private bool animationLock = false;
        /// <summary>
        /// Counter of running actions or animations: SetAnimationLock adds or removes one, and
        /// input is accepted only while it is zero.
        /// </summary>
        private int lockIndex = 0;
        private bool isPause = false;
        private bool isEndGame = false;

        public IWordBound2UIController playController;
        /// <summary>
        /// Widgets slid down and faded out by PlaySettleAnimation; moveUpList holds the ones slid
        /// up.
        /// </summary>
        [SerializeField]
        private List<RectTransform> moveDownList = new List<RectTransform>();
        [SerializeField]
        private List<RectTransform> moveUpList = new List<RectTransform>();
        /// <summary>
        /// IDs of the letters tapped so far, in tap order; the whole list goes to UseKey on every
        /// tap or clear, so the controller always judges the full guess.
        /// </summary>
        private List<int> curInputLetterKeyList = new List<int>();

        private List<GameGridInputData> inputDatas = new List<GameGridInputData>();
        private List<GameRecordData> recordDatas = new List<GameRecordData>();
        /// <summary>
        /// The record list from before the latest UseKey, kept so the Extra branch can re-add its
        /// last entry.
        /// </summary>
        private List<GameRecordData> lastRecordDatas = new List<GameRecordData>();
        private List<GameGridShowData> showDatas = new List<GameGridShowData>();

        /// <summary>
        /// Snapshots of the settle widgets (start position, CanvasGroup, active state) taken by
        /// PlaySettleAnimation and read back by RevertAnimation and MyDestroy.
        /// </summary>
        private List<SettleAnimation> downList = new List<SettleAnimation>();
        private List<SettleAnimation> upList = new List<SettleAnimation>();

        [SerializeField]
        private Image backgroundImage;
        [SerializeField]
        private Transform effectPoint;
        /// <summary>
        /// Background particle object made by InitBackgroundAndEffect; it is destroyed and replaced
        /// on each initialisation.
        /// </summary>
        private Transform effect;
        /// <summary>
        /// Tween that flies the hint card; StopHintEffect kills it if it is still playing.
        /// </summary>
        private Tweener hintTween;
        private Transform hintEffectTransform;

        /// <summary>
        /// Coroutine that destroys the hint effect after it lands; stopped by StopHintEffect so a
        /// new hint can take over.
        /// </summary>
        private Coroutine coroutine;
        private Coroutine settleCoroutine;

        private BoundUIData boundUIData;

        //界面尺寸相关
        private static float size;
        /// <summary>
        /// Static, so every instance of this window shares the values that GetSize and GetScale
        /// return.
        /// </summary>
        private static float scale;

        //设置布局数据
        private void SetLayout(GameInitLayoutData gameLayoutData)
        {
            // GameSoundType.BG is handled in PlaySound with no audio, so this call plays nothing.
            PlaySound(GameSoundType.BG);
            this.wordLength = gameLayoutData.WordLength;
            this.recordLength = gameLayoutData.RecordLength;
            this.inputDatas = gameLayoutData.GameInputDatas;
            this.recordDatas = gameLayoutData.GameRecordDatas;
            this.showDatas = gameLayoutData.GameShowDatas;

            // Scale must be set before the sub-controllers are initialised, because they and the
            // hint effect read it through GetSize and GetScale.
            SetSizeAndScale();

            // InitCtrl wires each controller to this window first, and Init then fills it with
            // data; the cursor starts at slot 0 before any guide is checked.
            this.showCtrl.InitCtrl(this);
            this.inputCtrl.InitCtrl(this, playController);

            this.recordCtrl.Init(this, recordDatas, wordLength);
            this.showCtrl.Init(showDatas, wordLength);
            this.inputCtrl.Init(inputDatas);
            this.showCtrl.SetCurInput(0);
            this.playController.CheckGuide();
        }

        /// <summary>
        /// Height divided by width of the scale parent, for example 1920 / 1080 ≈ 1.78; 1 is
        /// returned when no parent is assigned.
        /// </summary>
        public float HeightWidthProportion()
        {
            if (scalePointParent != null) {
                return scalePointParent.rect.height / scalePointParent.rect.width;
            }
            return 1.0f;
        }

        public RectTransform GetInputRoot()
        {
            return this.inputCtrl.transform.GetComponent<RectTransform>();
        }

        public RectTransform GetRecordRoot()
        {
            return this.recordCtrl.transform.GetComponent<RectTransform>();
        }

        public RectTransform GetRoot()
        {
            return this.transform.GetComponent<RectTransform>();
        }

        public RectTransform GetShowRoot()
        {
            return this.showCtrl.transform.GetComponent<RectTransform>();
        }

        /// <summary>
        /// Scans the show slots in order and reports the first one that has hint data but no placed
        /// letter, with that letter's input grid rect. If no slot matches, IsHint stays false and
        /// the other fields keep their defaults.
        /// </summary>
        public GuideHintLetter GetInputInfo()
        {
            GuideHintLetter gl = new GuideHintLetter();
            gl.IsHint = false;
            for (int i = 0; i < showDatas.Count; i++)
            {
                if (showDatas[i].HintData != null && showDatas[i].GameCharData == null)
                {
                    gl.Letter = showDatas[i].HintData.CharData.Letter.ToString();
                    gl.IsHint = showDatas[i].HintData.IsHint;
                    gl.IsCanTouch = IsCanTouch();
                    RectTransform rect = inputCtrl.GetInputGrid(showDatas[i].HintData.CharData.Letter);
                    gl.LetterRect = rect;
                    break;
                }
            }
            return gl;
        }

        /// <summary>
        /// The argument is not read; the result is the same as GetInputInfo.
        /// </summary>
        public GuideHintLetter IsHintLetter(GameGridInputData gameGridInputData)
        {
            return GetInputInfo();
        }

        public bool IsHasHintLetter()
        {
            return GetInputInfo().IsHint;
        }

        public bool IsNeedPlayHint()
        {
            return playController.IsNeedPlayHint();
        }

        /// <summary>
        /// Unlike SetLayout, this swaps in the data and redraws without re-initialising the
        /// controllers, recomputing the scale or moving the cursor.
        /// </summary>
        private void Refresh(GameInitLayoutData gameLayoutData)
        {
            this.wordLength = gameLayoutData.WordLength;
            this.recordLength = gameLayoutData.RecordLength;
            this.inputDatas = gameLayoutData.GameInputDatas;
            this.recordDatas = gameLayoutData.GameRecordDatas;
            this.showDatas = gameLayoutData.GameShowDatas;
            this.recordCtrl.Refresh(recordDatas, false);
            this.showCtrl.Refresh(showDatas, false);
            this.inputCtrl.Refresh(inputDatas);
        }

        //设置尺寸和缩放比例
        private void SetSizeAndScale()
        {
            // Sizes are basicSize × scale: 3 letters give 130, 4 give 123.5, 5 give 101.4 and 6
            // give 84.5. Any other length keeps the scale from the previous call.
            int basicSize = 130;
            switch (wordLength)
            {
                case 3:
                    scale = 1;
                    break;
                case 4:
                    scale = 0.95f;
                    break;
                case 5:
                    scale = 0.78f;
                    break;
                case 6:
                    scale = 0.65f;
                    break;
            }
            size = basicSize * scale;
        }

        /// <summary>
        /// Canvas layers are offsets from this window's canvas: background effect +5, game canvas
        /// +10, hint effect +15, top-most canvas +65.
        /// </summary>
        public int GetEffectCanvasLayer()
        {
            return canvas.sortingOrder + 15;
        }

        public int GetBackGroundEffectCanvasLayer()
        {
            return canvas.sortingOrder + 5;
        }

        public int GetGameCanvasLayer()
        {
            return canvas.sortingOrder + 10;
        }

        /// <summary>
        /// Drops the tapped letters from position index onward and sends the shortened guess to the
        /// controller again. For example, with keys [4, 9, 2] and index 1 only [4] is kept. UseKey
        /// runs the callback at once, so the lock taken here is released before Clean returns.
        /// </summary>
        public void Clean(int index)
        {
            if (IsCanTouch())
            {
                SetAnimationLock(true);
                // Removing at the same index until the count equals index deletes the whole tail;
                // an index at or past the count leaves the list unchanged.
                while (curInputLetterKeyList.Count > index)
                {
                    curInputLetterKeyList.RemoveAt(index);
                }
                showCtrl.SetCurInput(curInputLetterKeyList.Count);
                UseKey(curInputLetterKeyList, (UseKeyData data) =>
                {
                    inputCtrl.Clean();
                    recordDatas = data.RecordDatas;
                    showDatas = data.GameShowDatas;
                    inputDatas = data.GameInputDatas;
                    // The word state only goes to the debug log here; a clear does not trigger the
                    // result animations that Input plays.
                    switch (data.WordState)
                    {
                        case WordState.Current:
                            Debug.Log("正确词");
                            break;
                        case WordState.Wrong:
                            Debug.Log("错误词");
                            break;
                        case WordState.Extra:
                            Debug.Log("额外词");
                            break;
                    }
                    PlayCleanAni(index, data.GameShowDatas);
                    SetAnimationLock(false);
                    // Called after the lock is released, so a guide step finished here sees input
                    // allowed again.
                    playController.TryFinishShowGuide();
                });

            }
        }

        public void PlayCleanAni(int index, List<GameGridShowData> showDatas)
        {
            showCtrl.CleanAni(index, showDatas);
        }

        /// <summary>
        /// Adds the tapped letter's ID, plays the click sound for its position, moves the cursor,
        /// and asks the controller to judge the guess. The lock taken here is released later by
        /// DelayRefresh or by the Wrong coroutine.
        /// </summary>
        public void Input(GameGridInputData input)
        {
            if (IsCanTouch())
            {
                SetAnimationLock(true);
                curInputLetterKeyList.Add(input.GameCharData.ID);
                PlayGameSound(curInputLetterKeyList.Count);
                showCtrl.SetCurInput(curInputLetterKeyList.Count);
                UseKey(curInputLetterKeyList, (UseKeyData data) =>
                {
                    // The result is handled in a coroutine so a finished word can pause for
                    // WAITING_ANSWER_TIME before its animation.
                    StartCoroutine(DelayRefresh(data));
                });
            }
        }

        /// <summary>
        /// Applies the controller's reply to a tap. The new lists are stored first and the previous
        /// record list is saved for the Extra case. Each word state then decides how the lock is
        /// freed: Extra and Unfinish release it at once, Wrong after a 1 second delay, and the
        /// Current branch makes no SetAnimationLock(false) call; CleanLock in InitAsync resets the
        /// counter.
        /// </summary>
        private IEnumerator DelayRefresh(UseKeyData data)
        {
            lastRecordDatas = recordDatas;
            recordDatas = data.RecordDatas;
            showDatas = data.GameShowDatas;
            inputDatas = data.GameInputDatas;
            playController.TryFinishInputGuide();
            // For any finished word the full guess is shown first and held for
            // WAITING_ANSWER_TIME (0.5s) so the player sees the last letter before the result
            // animation.
            if (data.WordState == WordState.Extra || data.WordState == WordState.Current || data.WordState == WordState.Wrong)
            {
                showCtrl.SetCurInput(data.GameLastShowDatas.Count);
                showCtrl.Refresh(data.GameLastShowDatas, true);
                yield return new WaitForSeconds(WAITING_ANSWER_TIME);
            }
            switch (data.WordState)
            {
                case WordState.Current:
                    PlaySound(GameSoundType.Current);
                    Current(data.GameLastShowDatas);
                    break;
                case WordState.Wrong:
                    // The input grid stays locked until the Wrong coroutine's DelayRefresh unlocks
                    // it after one second.
                    wrongTipController.ShowWrongTip(BoundResourcesManager.GetText(TextContentType.WrongTipContent));
                    PlaySound(GameSoundType.Wrong);
                    inputCtrl.IsLock(true);
                    Wrong(data.GameLastShowDatas);
                    break;
                case WordState.Extra:
                    PlaySound(GameSoundType.Extra);
                    showCtrl.SetCurInput(curInputLetterKeyList.Count);
                    // A copy is built so the stored recordDatas is not changed. With wordLength 5
                    // and a previous record list of 5 entries, the old fifth entry is appended and
                    // the record panel refreshes with that extra row and its add flag set.
                    List<GameRecordData> gameRecordDatas = new List<GameRecordData>();
                    gameRecordDatas.AddRange(recordDatas);
                    if (lastRecordDatas.Count == wordLength)
                    {
                        gameRecordDatas.Add(lastRecordDatas[lastRecordDatas.Count - 1]);
                    }
                    recordCtrl.Refresh(gameRecordDatas, true);
                    showCtrl.Refresh(showDatas, false);
                    inputCtrl.Refresh(inputDatas);
                    inputCtrl.IsLock(false);
                    this.SetAnimationLock(false);
                    break;
                // Unfinish and any other state: redraw straight away and free the lock so the next
                // letter can be tapped.
                default:
                    recordCtrl.Refresh(recordDatas, false);
                    showCtrl.Refresh(showDatas, true);
                    inputCtrl.Refresh(inputDatas);
                    inputCtrl.IsLock(false);
                    showCtrl.SetCurInput(curInputLetterKeyList.Count);
                    this.SetAnimationLock(false);
                    break;
            }
            // Every judged word, whatever its state, starts the next guess from an empty key list;
            // an unfinished guess keeps growing.
            if (data.WordState != WordState.Unfinish)
            {
                curInputLetterKeyList.Clear();
            }
        }

        /// <summary>
        /// Maps the guess length to one of six click sounds: 1 gives Click1 and 6 gives Click6,
        /// while any other count, such as a 7th letter, falls back to Click1.
        /// </summary>
        public void PlayGameSound(int index)
        {
            switch (index)
            {
                case 1:
                    PlaySound(GameSoundType.Click1);
                    break;
                case 2:
                    PlaySound(GameSoundType.Click2);
                    break;
                case 3:
                    PlaySound(GameSoundType.Click3);
                    break;
                case 4:
                    PlaySound(GameSoundType.Click4);
                    break;
                case 5:
                    PlaySound(GameSoundType.Click5);
                    break;
                case 6:
                    PlaySound(GameSoundType.Click6);
                    break;
                default:
                    PlaySound(GameSoundType.Click1);
                    break;
            }
        }

        /// <summary>
        /// Moves the cursor off the word and plays the scale animation on the finished guess; no
        /// refresh or unlock follows in this method.
        /// </summary>
        private void Current(List<GameGridShowData> datas)
        {
            showCtrl.SetCurInput(CLEAN_NUM);
            showCtrl.RefreshScaleAnimation(datas);
        }

        /// <summary>
        /// Plays the wrong animation, then after 1 second DelayRefresh(float) redraws from the
        /// stored lists and releases the lock taken in Input.
        /// </summary>
        private void Wrong(List<GameGridShowData> datas)
        {
            showCtrl.SetCurInput(CLEAN_NUM);
            float wrongTime = 1.0f;
            showCtrl.RefreshWrongAnimation(datas);
            StartCoroutine(this.DelayRefresh(wrongTime));
        }

        private void Extra(List<GameGridShowData> datas)
        {
            showCtrl.SetCurInput(CLEAN_NUM);
            float wrongTime = 1.0f;
            showCtrl.RefreshScaleAnimation(datas);
            StartCoroutine(this.DelayRefresh(wrongTime, true));
        }

        /// <summary>
        /// Waits time seconds, unlocks the input grid, redraws all three panels from the stored
        /// lists with isAdd passed to the record panel, then removes one lock count.
        /// </summary>
        public IEnumerator DelayRefresh(float time, bool isAdd = false)
        {
            yield return new WaitForSeconds(time);
            inputCtrl.IsLock(false);
            showCtrl.SetCurInput(curInputLetterKeyList.Count);
            recordCtrl.Refresh(recordDatas, isAdd);
            showCtrl.Refresh(showDatas, false);
            inputCtrl.Refresh(inputDatas);
            this.SetAnimationLock(false);
        }

        /// <summary>
        /// Calls must pair up: each true adds one and each false removes one. The count is clamped
        /// at zero, so an extra release cannot leave it negative and block a later lock.
        /// </summary>
        public void SetAnimationLock(bool animationLock)
        {
            lockIndex += (animationLock ? 1 : -1);
            lockIndex = lockIndex < 0 ? 0 : lockIndex;
        }

        public void SetEndGameState(bool endGame)
        {
            isEndGame = endGame;
        }

        /// <summary>
        /// Forces the counter to zero whatever is still pending; InitAsync uses it to start a round
        /// unlocked.
        /// </summary>
        public void CleanLock()
        {
            lockIndex = 0;
        }

        private void SetPauseState(bool isPause)
        {
            this.isPause = isPause;
        }

        /// <summary>
        /// Touch is allowed only when no lock is held, the game is not paused and the round has not
        /// ended.
        /// </summary>
        public bool IsCanTouch()
        {
            return lockIndex <= 0 && !isPause && !isEndGame;
        }

        //提示
        public void Hint()
        {
            // The click sound plays whenever no hint is given: when input is blocked, when the
            // controller refuses the hint, or when the hint fails.
            if (IsCanTouch())
            {
                if (playController.IsCanHint())
                {
                    // Clears the whole current guess first; Clean releases its own lock before
                    // returning, so the hint then starts from an empty guess.
                    Clean(0);
                    GameHintData gameHintData = playController.Hint();
                    if (gameHintData.IsSuc)
                    {
                        // Top-bar buttons are blocked while the hint flies. FinishHint unblocks
                        // them and releases this lock after HINT_WAIT_TIME (0.6s).
                        topTipsUI.ShieldButtonClick(true);
                        PlaySound(GameSoundType.Hint);
                        SetAnimationLock(true);
                        this.Hint(gameHintData);
                        StartCoroutine(this.FinishHint());
                        hintCtrl.Refresh();
                        topTipsUI.SetGoldCount(playController.Coin);
                    }
                    else
                    {
                        MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
                    }
                }
                else
                {
                    // The shop opens only when the refusal is for lack of coins.
                    if (!playController.isHasHintMoney())
                    {
                        playController.ShowShop();
                    }
                    MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
                }
                // Runs on every accepted press, whether or not a hint was given.
                playController.TryFinishHintGuide();
            }
            else
            {
                MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
            }
        }

        public void FlyCoins(int count)
        {
            // The count argument is not used; five coins always fly from the video button to the
            // top bar gold icon, and the total updates when they arrive.
            MonoSingleton<FlyCoinController>.Instance.FlyCoin(rvCtrl.transform, topTipsUI.GoldTransform, 5, () =>
             {
                 topTipsUI.SetGoldCount(playController.Coin);
             });
        }

        /// <summary>
        /// Holds one lock until the controller invokes the reward-video callback, whatever status
        /// it reports, then refreshes the button and the coin count.
        /// </summary>
        public void PlayRV()
        {
            if (IsCanTouch())
            {
                SetAnimationLock(true);
                playController.PlayRV((RewardVideoStatus status) =>
                {

                    SetAnimationLock(false);
                    rvCtrl.Refresh();
                    topTipsUI.SetGoldCount(playController.Coin);
                });
            }
        }

        //打乱
        public void Shuffle()
        {
            // Unlike Hint, a shuffle keeps the current guess; the lock lasts SHUFFLE_MOVE_TIME
            // (0.5s) and is released by FinishShuffle.
            if (IsCanTouch())
            {
                ShuffleData shuffleData = playController.Shuffle();
                if (shuffleData.IsSuc)
                {
                    SetAnimationLock(true);
                    PlaySound(GameSoundType.Shuffle);
                    PlayShuffleAni(shuffleData);
                    StartCoroutine(this.FinishShuffle());
                    shuffleCtrl.Refresh();
                    topTipsUI.SetGoldCount(playController.Coin);
                }
                else
                {
                    // With no shuffle coins the shop opens; any other refusal does nothing.
                    if (!playController.isHasShuffleMoney())
                    {
                        playController.ShowShop();
                    }
                }
            }
        }

        private IEnumerator FinishShuffle()
        {
            yield return new WaitForSeconds(SHUFFLE_MOVE_TIME);
            this.SetAnimationLock(false);
        }

        /// <summary>
        /// Waits the same 0.6s as the hint card's flight (HINT_MOVE_TIME), so input comes back
        /// about when the card lands, while the effect is destroyed 0.6s after that.
        /// </summary>
        private IEnumerator FinishHint()
        {
            yield return new WaitForSeconds(HINT_WAIT_TIME);
            topTipsUI.ShieldButtonClick(false);
            this.SetAnimationLock(false);
        }

        /// <summary>
        /// Calls the controller at once and passes its result straight to the callback, so every
        /// caller's callback runs before UseKey returns.
        /// </summary>
        public void UseKey(List<int> keys, Action<UseKeyData> callBack)
        {
            UseKeyData data = playController.UseKey(keys);
            callBack.Invoke(data);
        }

        public void GetGameLayout(Action<GameInitLayoutData> callBack)
        {
            GameInitLayoutData data = playController.GetGameLayout();
            callBack.Invoke(data);
        }

        /// <summary>
        /// Must run before play. It first tears down the last round with MyDestroy, then resets
        /// locks, settle animations and the key list. GetGameLayout runs SetLayout at once, so the
        /// layout and scale are ready before the background and top bar are built. Canvas orders
        /// are set last from the window canvas.
        /// </summary>
        public void InitAsync()
        {
            MyDestroy();
            shuffleCtrl.Init(this, playController);
            hintCtrl.Init(this, playController);
            rvCtrl.Init(this, playController);
            CleanLock();
            RevertAnimation();
            curInputLetterKeyList.Clear();
            // Resets rotation, position and size so a previous settle or banner layout does not
            // carry over to the new round.
            this.transform.localRotation = Quaternion.identity;
            RectTransform rect = this.transform.GetComponent<RectTransform>();
            rect.anchoredPosition3D = Vector3.zero;
            rect.sizeDelta = Vector2.zero;
            GetGameLayout(this.SetLayout);
            InitBackgroundAndEffect();
            if (topTipsUI == null)
            {
                topTipsUI = ShowTopTipsUI(topTipsUIPoint);
            }
            topTipsUI.ShieldButtonClick(false);
            SetEndGameState(false);
            topTipsUI.InitUI(TopTipsUI.TopTipUIType.LevelUI);
            gameCanvas.sortingOrder = GetGameCanvasLayer();
            mostCanvas.sortingOrder = GetMostCanvasLayer();
        }

        public TopTipsUI ShowTopTipsUI(Transform parentTransform)
        {
            // Instantiates the pooled TopTipsUI prefab under the given parent with anchors
            // stretched to fill it and a top-centre pivot, so it tracks the parent's size.
            GameObject go = UnityEngine.Object.Instantiate(ResourceManager.PrefabPool["TopTipsUI"]);
            go.transform.parent = parentTransform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            go.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1);
            go.GetComponent<RectTransform>().anchorMax = Vector2.one;
            go.GetComponent<RectTransform>().anchorMin = Vector2.zero;
            go.GetComponent<RectTransform>().sizeDelta = Vector2.zero;//设置偏移量，奇迹般的设置了Top，Bottom，Left，Right
            go.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

            return go.GetComponent<TopTipsUI>();
        }

        /// <summary>
        /// Sets the level background sprite and replaces any earlier background effect. The new
        /// effect gets a BackgroundButton and, if it has a ParticleLayerSet, is drawn at the
        /// background layer (+5).
        /// </summary>
        private void InitBackgroundAndEffect()
        {
            //background
            backgroundImage.sprite = BoundResourcesManager.GetBackgroundSprite();

            //effect
            if (effect != null && effect.gameObject != null)
            {
                Destroy(effect.gameObject);
                effect = null;
            }
            GameObject firstBg = BoundResourcesManager.GetBackgroundEffect();
            if (firstBg != null)
            {
                effect = firstBg.transform;
                UITool.SetMyParent(effect, effectPoint);
                effect.gameObject.AddComponent<BackgroundButton>();
                ParticleLayerSet set = effect.GetComponent<ParticleLayerSet>();
                if (set != null)
                {
                    set.TargetLayer = GetBackGroundEffectCanvasLayer();
                    set.SetTargetLowLayer();
                }
 
            }
        }

        #region Animation
        /// <summary>
        /// Undoes an interrupted or finished settle animation. It stops the coroutine, moves
        /// widgets back to the positions recorded by the last PlaySettleAnimation, and sets their
        /// CanvasGroup alpha back to 1. Active state is restored separately by MyDestroy.
        /// </summary>
        private void RevertAnimation()
        {
            if (settleCoroutine != null)
            {
                StopCoroutine(settleCoroutine);
                settleCoroutine = null;
            }
            for (int i = 0; i < upList.Count; i++)
            {
                upList[i].RectTransform.anchoredPosition3D = upList[i].StartPosition;
            }
            for (int i = 0; i < downList.Count; i++)
            {
                downList[i].RectTransform.anchoredPosition3D = downList[i].StartPosition;
            }
            for (int i = 0; i < moveDownList.Count; i++)
            {
                RectTransform rect = moveDownList[i];
                if (rect != null)
                {
                    CanvasGroup cg = rect.GetComponent<CanvasGroup>();
                    if (cg != null)
                    {
                        cg.alpha = 1;
                    }
                }
            }
            for (int i = 0; i < moveUpList.Count; i++)
            {
                RectTransform rect = moveUpList[i];
                if (rect != null)
                {
                    CanvasGroup cg = rect.GetComponent<CanvasGroup>();
                    if (cg != null)
                    {
                        cg.alpha = 1;
                    }
                }
            }
        }

        public void Hint(GameHintData data)
        {
            PlayHintAni(data.GameShowDatas, data.ShowGridID);
        }

        /// <summary>
        /// Flies a hint card from the hint button to the show slot showID over HINT_MOVE_TIME. On
        /// arrival it fills the slot, hides the card image and destroys the effect HINT_WAIT_TIME
        /// later. Any earlier hint effect is stopped first so only one card is alive.
        /// </summary>
        private void PlayHintAni(List<GameGridShowData> gameShowDatas, int showID)
        {
            StopHintEffect();
            hintEffectTransform = BoundResourcesManager.GetParticle(ParticleType.HintAni);
            ComponentBindTool tool = hintEffectTransform.GetComponent<ComponentBindTool>();
            ParticleLayerSet set = hintEffectTransform.GetComponent<ParticleLayerSet>();
            // The card's particles are drawn at the effect layer (+15), above the game canvas
            // (+10).
            set.TargetLayer = GetEffectCanvasLayer();
            set.SetTargetLowLayer();
            tool.GetImage("CardBackgound").sprite = BoundResourcesManager.GetSprite(SpriteType.RecordLetterCorrectBG);
            // Parented under the banner mover and scaled by the static scale, so it matches the
            // show slots at the current word length.
            hintEffectTransform.SetParent(bannerMove.transform);
            hintEffectTransform.localScale = new Vector3(GetScale(), GetScale(), GetScale());
            hintEffectTransform.position = hintCtrl.GetWorldPosition();
            hintTween = hintEffectTransform.DOMove(showCtrl.GetItemPosition(showID), HINT_MOVE_TIME).OnComplete(() =>
            {
                showCtrl.Refresh(gameShowDatas, false);
                hintEffectTransform.GetChild(0).GetComponent<Image>().enabled = false;
                // Stored so StopHintEffect can cancel the destroy if another hint or a teardown
                // comes first.
                coroutine = StartCoroutine(WaitHintaniEnd(hintEffectTransform.gameObject));
                hintTween = null;
            });
        }

        /// <summary>
        /// Waits HINT_WAIT_TIME, destroys the given effect object and clears the stored hint
        /// reference.
        /// </summary>
        public IEnumerator WaitHintaniEnd(GameObject effectTransform)
        {
            yield return new WaitForSeconds(HINT_WAIT_TIME);
            Destroy(effectTransform.gameObject);
            hintEffectTransform = null;
        }

        /// <summary>
        /// Only the input grid is redrawn with the shuffled letters; the lock and its timing are
        /// handled by Shuffle.
        /// </summary>
        public void PlayShuffleAni(ShuffleData data)
        {
            inputCtrl.Shuffle(data.GameInputDatas);
        }
        #endregion

        public void SetGameState(GameState state)
        {
        }

        public void SetPlayController(IWordBound2UIController ctrl)
        {
            this.playController = ctrl;
        }

        public SettleViewData GetViewData()
        {
            return showCtrl.GetViewData();
        }

        public RectTransform GetScalePoint()
        {
            return scalePoint;
        }

        /// <summary>
        /// Shows the record tip at the given world position with the title and content for the
        /// state. Any other state leaves both texts null. Nothing is shown while touch is blocked.
        /// </summary>
        public void ShowTip(Vector3 wordPosition, RecordState state)
        {
            if (IsCanTouch())
            {
                tipController.SetWorldPotion(wordPosition);
                TextData title = null;
                TextData content = null;
                switch (state)
                {
                    case RecordState.Current:
                        title = BoundResourcesManager.GetTextData(TextContentType.CorrectTitle);
                        content = BoundResourcesManager.GetTextData(TextContentType.CorrectContent);
                        break;
                    case RecordState.WrongSite:
                        title = BoundResourcesManager.GetTextData(TextContentType.WrongSiteTitle);
                        content = BoundResourcesManager.GetTextData(TextContentType.WrongSiteContent);
                        break;
                    case RecordState.Unuse:
                        title = BoundResourcesManager.GetTextData(TextContentType.UnuseTitle);
                        content = BoundResourcesManager.GetTextData(TextContentType.UnuseContent);
                        break;
                }
                tipController.ShowTip(title, content);
            }
        }

        public void FinishRecordGuide()
        {
            playController.TryFinishRecordGuide();
        }

        /// <summary>
        /// Starts the settle animation only while the window is active, because StartCoroutine
        /// fails on an inactive object.
        /// </summary>
        public void SettleAnimation()
        {
            if (this.gameObject.activeSelf)
            {
                settleCoroutine = StartCoroutine(PlaySettleAnimation());
            }
        }

        /// <summary>
        /// Fades and slides the settle widgets over SETTLE_MOVE_TIME. At timer 0.2s, for example,
        /// alpha is 0.5 and each widget is 75 units from its start, up for moveUpList and down for
        /// moveDownList.
        /// </summary>
        public IEnumerator PlaySettleAnimation()
        {
            showCtrl.ShowItem(false);
            downList.Clear();
            upList.Clear();
            for (int i = 0; i < moveDownList.Count; i++)
            {
                // Each widget's position, CanvasGroup and active state are captured before moving;
                // RevertAnimation uses StartPosition and MyDestroy uses State to undo the settle
                // animation.
                SettleAnimation settleAnimation = new SettleAnimation();
                settleAnimation.RectTransform = moveDownList[i];
                settleAnimation.StartPosition = moveDownList[i].anchoredPosition3D;
                settleAnimation.CanvasGroup = moveDownList[i].GetComponent<CanvasGroup>();
                settleAnimation.State = moveDownList[i].gameObject.activeSelf;
                if (settleAnimation.CanvasGroup == null)
                {
                    // Adds a CanvasGroup when there is none so the fade below can set alpha.
                    settleAnimation.CanvasGroup = moveDownList[i].gameObject.AddComponent<CanvasGroup>();
                }
                this.downList.Add(settleAnimation);
            }
            for (int i = 0; i < moveUpList.Count; i++)
            {
                SettleAnimation settleAnimation = new SettleAnimation();
                settleAnimation.RectTransform = moveUpList[i];
                settleAnimation.StartPosition = moveUpList[i].anchoredPosition3D;
                settleAnimation.CanvasGroup = moveUpList[i].GetComponent<CanvasGroup>();
                settleAnimation.State = moveUpList[i].gameObject.activeSelf;
                if (settleAnimation.CanvasGroup == null)
                {
                    settleAnimation.CanvasGroup = moveUpList[i].gameObject.AddComponent<CanvasGroup>();
                }
                this.upList.Add(settleAnimation);
            }

            // Lerp clamps its t, so a frame that overshoots 0.4s still ends at alpha 0 and the
            // full 150 offset.
            float timer = 0;
            while (true)
            {
                timer += Time.deltaTime;
                try
                {
                    for (int i = 0; i < upList.Count; i++)
                    {
                        upList[i].CanvasGroup.alpha = Mathf.Lerp(1, 0, timer / SETTLE_MOVE_TIME);
                        upList[i].RectTransform.anchoredPosition3D = Vector3.Lerp(upList[i].StartPosition, upList[i].StartPosition + new Vector3(0, SETTLE_MOVE_SPEED, 0), timer / SETTLE_MOVE_TIME);
                    }
                    for (int i = 0; i < downList.Count; i++)
                    {
                        downList[i].CanvasGroup.alpha = Mathf.Lerp(1, 0, timer / SETTLE_MOVE_TIME);
                        downList[i].RectTransform.anchoredPosition3D = Vector3.Lerp(downList[i].StartPosition, downList[i].StartPosition + new Vector3(0, -SETTLE_MOVE_SPEED, 0), timer / SETTLE_MOVE_TIME);
                    }
                }
                catch (Exception)
                {
                    break;
                }
                yield return null;
                if (timer >= SETTLE_MOVE_TIME)
                {
                    break;
                }
            }
            // Widgets are put back at their recorded start positions and then hidden, so a later
            // RevertAnimation or MyDestroy can restore them without any leftover offset.
            for (int i = 0; i < upList.Count; i++)
            {
                upList[i].RectTransform.anchoredPosition3D = upList[i].StartPosition;
                upList[i].RectTransform.gameObject.SetAct(false);
            }
            for (int i = 0; i < downList.Count; i++)
            {
                downList[i].RectTransform.anchoredPosition3D = downList[i].StartPosition;
                downList[i].RectTransform.gameObject.SetAct(false);
            }
        }

        /// <summary>
        /// Plays the named clip for each sound type through the shared AudioManager; BG and any
        /// unlisted type play nothing.
        /// </summary>
        public static void PlaySound(GameSoundType type)
        {
            switch (type)
            {
                case GameSoundType.Click1:
                    MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_ClickCard_0");
                    break;
                case GameSoundType.Click2:
                    MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_ClickCard_1");
                    break;
                case GameSoundType.Click3:
                    MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_ClickCard_2");
                    break;
                case GameSoundType.Click4:
                    MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_ClickCard_3");
                    break;
                case GameSoundType.Click5:
                    MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_ClickCard_4");
                    break;
                case GameSoundType.Click6:
                    MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_ClickCard_5");
                    break;
                case GameSoundType.Wrong:
                    MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_Wrong");
                    break;
                case GameSoundType.Current:
                    MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_Correct");
                    break;
                case GameSoundType.Extra:
                    MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_ExtraShow");
                    break;
                case GameSoundType.Shuffle:
                    MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_Shuffle");
                    break;
                case GameSoundType.Hint:
                    MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_Hint");
                    break;
                case GameSoundType.BG:
                    break;
            }
        }

        public static float GetSize()
        {
            return size;
        }

        /// <summary>
        /// A fixed value of 2, whatever the word length.
        /// </summary>
        public static float BlockSize()
        {
            return 2;
        }

        public static float GetScale()
        {
            return scale;
        }

        /// <summary>
        /// Stores the UI data and fills its wrong-tip text from resources.
        /// </summary>
        public void InitUI(BoundUIData uiData)
        {
            boundUIData = uiData;
            boundUIData.WrongTipContent = BoundResourcesManager.GetText(TextContentType.WrongTipContent);
        }

        public void DataChanged(BoundUIData uiData)
        {
        }

        /// <summary>
        /// Registering with PlayViewController ties this window to the shared play flow; the
        /// top-most canvas layer is set here as well as in InitAsync.
        /// </summary>
        public override void UIInit(global::IUIData data)
        {
            base.UIInit(data);
            global::MonoSingleton<global::PlayViewController>.Instance.Register(this);
            mostCanvas.sortingOrder = GetMostCanvasLayer();
        }

        /// <summary>
        /// Shown again for the next level: registering again starts it.
        /// </summary>
        public override void UIDataChanged(global::IUIData data)
        {
            base.UIDataChanged(data);
            global::MonoSingleton<global::PlayViewController>.Instance.Register(this);
        }

        /// <summary>
        /// While paused, IsCanTouch is false, so taps, clears, hints, shuffles, videos and tips are
        /// ignored.
        /// </summary>
        public void Pause(bool isPause)
        {
            SetPauseState(isPause);
        }

        public  void Resume()
        {
            SetPauseState(false);
        }

        /// <summary>
        /// Kills the hint tween if it is still playing, destroys any hint effect object, and stops
        /// the pending destroy coroutine, leaving no hint animation running.
        /// </summary>
        private void StopHintEffect()
        {
            if (hintTween != null && hintTween.IsPlaying())
            {
                hintTween.Kill();
            }
            if (hintEffectTransform != null && hintEffectTransform.gameObject != null)
            {
                Destroy(hintEffectTransform.gameObject);
            }
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }
        }

        /// <summary>
        /// Tears down a round: it ends the tips, stops hint and shuffle animations, and destroys
        /// the sub-controllers' contents. It then puts each settle widget back to the active state
        /// recorded before the last settle animation. Both lists are created with the window, so
        /// the null checks never skip the loops.
        /// </summary>
        public void MyDestroy()
        {
            wrongTipController.EndGame();
            tipController.EndGame();
            StopHintEffect();
            inputCtrl.StopShuffle();
            inputCtrl.MyDestroy();
            showCtrl.MyDestroy();
            recordCtrl.MyDestroy();
            if (upList != null)
            {
                for (int i = 0; i < upList.Count; i++)
                {
                    upList[i].RectTransform.gameObject.SetAct(upList[i].State);
                }
            }
            if (downList != null)
            {
                for (int i = 0; i < downList.Count; i++)
                {
                    downList[i].RectTransform.gameObject.SetAct(downList[i].State);
                }
            }
        }

        public override void Closed()
        {
            // Progress is saved before teardown, and the guide window is closed together with this
            // one.
            playController.Save();
            MyDestroy();
            MonoSingleton<HiUIManager>.Instance.Close(PlayViewManager.GetGuideUIWindowData());
            base.Closed();
        }

        /// <summary>
        /// Blocks touch through IsCanTouch and blocks the top bar buttons until InitAsync clears
        /// both for the next round.
        /// </summary>
        public void EndGame()
        {
            SetEndGameState(true);
            topTipsUI.ShieldButtonClick(true);
        }

        public override void UIInit()
        {
            base.UIInit();
            mostCanvas.sortingOrder = GetMostCanvasLayer();
        }

        public int GetMostCanvasLayer()
        {
            return canvas.sortingOrder + 65;
        }

        /// <summary>
        /// BannerUISite.None restores the normal layout; any other site shifts the layout for a
        /// banner of the given length.
        /// </summary>
        public void SetBanner(BannerUISite bannerUISite, float bannerLength)
        {
            if (bannerUISite != BannerUISite.None)
            {
                bannerMove.SetBannerSite(bannerUISite, bannerLength);
            }
            else
            {
                bannerMove.SetNormal();
            }
        }

        public void SetNoneBanner()
        {
            bannerMove.SetNormal();
        }

        public override void ShowBanner(BannerType bannerType, float bannerHeight)
        {
            // Only top and bottom banners move the layout; other banner types change nothing here.
            switch (bannerType)
            {
                case BannerType.Top:
                    SetBanner(BannerUISite.Top, bannerHeight);
                    break;
                case BannerType.Down:
                    SetBanner(BannerUISite.Down, bannerHeight);
                    break;
            }
        }

        public override void CloseBanner()
        {
            base.CloseBanner();
            SetBanner(BannerUISite.None, 0.0f);
        }
    }
}
