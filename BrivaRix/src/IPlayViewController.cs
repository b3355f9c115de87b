/*
 * Declares the play screen interface and implements it as a singleton that forwards each request
 * to the WordBoundPlayViewController registered with it. SetPlayController stores the game
 * controller, and Register passes that controller to the view and starts the view's async init, so
 * SetPlayController must come first. ShowWindow and DestroyWindow open and close the window
 * through HiUIManager using the shared PlayUIWindowData. Each frame, Update checks the windows
 * stacked above the play window and pauses the game when a dialog appears, resuming it when the
 * last dialog leaves.
 */
using BrivaRix.CallaVik.WordBound;
using BrivaRix.HiBase.Common;
using UnityEngine;
using BrivaRix.CallaVikView.View;
using System.Collections.Generic;
using BrivaRix.UIFramework;
using BrivaRix.NorteFen.View.Data;

/// <summary>
/// 游戏界面的接口
/// </summary>
public interface IPlayViewController
{
    /// <summary>
    /// 设置控制器
    /// </summary>
    /// <param name="playController"></param>
    void SetPlayController(IWordBound2UIController playController);

    /// <summary>
    /// 获取界面相关的数据
    /// </summary>
    /// <returns></returns>
    SettleViewData GetViewData();

    /// <summary>
    /// 显示界面
    /// </summary>
    void ShowWindow();

    /// <summary>
    /// 销毁界面
    /// </summary>
    void DestroyWindow();

    /// <summary>
    /// 进行下一局的游戏
    /// </summary>
    void PlayNext();

    /// <summary>
    /// 认输
    /// </summary>
    void EndGame();

    /// <summary>
    /// 播放结算动画
    /// </summary>
    void SettleAnimation();

    /// <summary>
    /// 获取当前界面的根界面，适配坐标时使用
    /// </summary>
    /// <returns></returns>
    RectTransform ScaleRect();

    /// <summary>
    /// 游戏界面的宽高比
    /// </summary>
    /// <returns></returns>
    float HeightWidthProportion();

    /// <summary>
    /// 暂停
    /// </summary>
    /// <param name="isPause"></param>
    void Pause(bool isPause);

    void FlyCoins(int count);

    /// <summary>
    /// Guide cells under the input area whose GuideId is in the list. The implementation returns an
    /// empty list when the id list is empty or the root is missing.
    /// </summary>
    List<GuideCellController> GetInputGridCard(List<string> idList);

    List<GuideCellController> GetRecordGridCard(List<string> idList);
    List<GuideCellController> GetAllCellGridCard(List<string> idList);
    RectTransform GetInputRoot();
    RectTransform GetRecordRoot();
    RectTransform GetShowRoot();

    GuideHintLetter GetInputInfo();
}

/// <summary>
/// Methods without a null check, such as Pause, GetViewData and the root getters, expect Register
/// to have run. EndGame, FlyCoins, HeightWidthProportion and ScaleRect fall back when no view is
/// set.
/// </summary>
public class PlayViewController : MonoSingleton<PlayViewController>, IPlayViewController
{
    private IWordBound2UIController boundCtrl;
    private WordBoundPlayViewController wordBoundPlayViewController;
    /// <summary>
    /// Last pause state set by the dialog check, so Update acts only when that state changes and
    /// not on every frame.
    /// </summary>
    private bool isDialogPause;

    public void DestroyWindow()
    {
        //界面销毁
        if (wordBoundPlayViewController != null)
        {
            wordBoundPlayViewController.MyDestroy();
        }

        // Closes by the shared window data even when no view was registered.
        HiUIManager.Instance.Close(PlayUIWindowData);
    }

    public void EndGame()
    {
        if (wordBoundPlayViewController != null)
        {
            wordBoundPlayViewController.EndGame();
        }
    }

    public void PlayNext()
    {
        boundCtrl.PlayGame();
    }

    /// <summary>
    /// The level is paused when a dialog opens over the play window and resumed when none is left.
    /// </summary>
    private void Update()
    {
        if (wordBoundPlayViewController != null)
        {
            Transform win = wordBoundPlayViewController.transform;
            bool isPause = false;
            // Only siblings after the play window are checked, which are the ones drawn above it
            // under the same parent. A single sibling of dialog type is enough to pause.
            for (int i = win.GetSiblingIndex() + 1; i < win.parent.childCount; i++)
            {
                UIWindowBase above = win.parent.GetChild(i).GetComponent<UIWindowBase>();
                isPause |= above != null && above.windowData.UIType == UIType.UIDialogType;
            }
            if (isPause != isDialogPause)
            {
                isDialogPause = isPause;
                if (isPause)
                {
                    // Pausing goes through the game controller held by PlaySaveMgr, while resuming
                    // below goes through Pause(false) on the view.
                    MonoSingleton<PlaySaveMgr>.Instance.PlayController.PauseGame();
                }
                else
                {
                    Pause(false);
                }
            }
        }
    }

    public float HeightWidthProportion()
    {
        // 1 is the fallback ratio when no view is registered.
        if (wordBoundPlayViewController == null)
        {
            return 1f;
        }
        return wordBoundPlayViewController.HeightWidthProportion();
    }

    public void Pause(bool isPause)
    {
        wordBoundPlayViewController.Pause(isPause);
    }

    public void SetPlayController(IWordBound2UIController ctrl)
    {
        boundCtrl = ctrl;
    }

    /// <summary>
    /// 播放界面
    /// </summary>
    public void ShowWindow()
    {
        HiUIManager.Instance.Show(PlayUIWindowData);
    }

    public void FlyCoins(int count)
    {
        if (wordBoundPlayViewController != null)
        {
            wordBoundPlayViewController.FlyCoins(count);
        }
    }

    /// <summary>
    /// The view receives the stored game controller before InitAsync starts, so SetPlayController
    /// must already have been called.
    /// </summary>
    public void Register(WordBoundPlayViewController wordBoundPlayViewController)
    {
        this.wordBoundPlayViewController = wordBoundPlayViewController;
        wordBoundPlayViewController.SetPlayController(this.boundCtrl);
        wordBoundPlayViewController.InitAsync();
    }

    public RectTransform ScaleRect()
    {
        if (wordBoundPlayViewController == null)
        {
            return null;
        }
        return wordBoundPlayViewController.GetScalePoint();
    }

    public SettleViewData GetViewData()
    {
        return wordBoundPlayViewController.GetViewData();
    }

    public List<GuideCellController> GetInputGridCard(List<string> idList)
    {
        List<GuideCellController> card = new List<GuideCellController>();
        RectTransform rect = wordBoundPlayViewController.GetInputRoot();
        if (rect != null && idList.Count > 0)
        {
            // GetComponentsInChildren also searches the root itself and by default only active
            // objects. The result follows hierarchy order, not the order of idList.
            GuideCellController[] gridCards = rect.GetComponentsInChildren<GuideCellController>();
            if (gridCards.Length > 0)
            {
                for (int i = 0; i < gridCards.Length; i++)
                {
                    if (idList.Contains(gridCards[i].GuideId))
                    {
                        card.Add(gridCards[i]);
                    }
                }
            }
        }
        return card;
    }

    public RectTransform GetInputRoot()
    {
        return wordBoundPlayViewController.GetInputRoot();
    }

    public RectTransform GetRecordRoot()
    {
        return wordBoundPlayViewController.GetRecordRoot();
    }

    public RectTransform GetShowRoot()
    {
        return wordBoundPlayViewController.GetShowRoot();
    }

    public GuideHintLetter GetInputInfo()
    {
        return wordBoundPlayViewController.GetInputInfo();

    }

    public List<GuideCellController> GetRecordGridCard(List<string> idList)
    {
        List<GuideCellController> card = new List<GuideCellController>();
        RectTransform rect = wordBoundPlayViewController.GetRecordRoot();
        if (rect != null && idList.Count > 0)
        {
            GuideCellController[] gridCards = rect.GetComponentsInChildren<GuideCellController>();
            if (gridCards.Length > 0)
            {
                for (int i = 0; i < gridCards.Length; i++)
                {
                    if (idList.Contains(gridCards[i].GuideId))
                    {
                        card.Add(gridCards[i]);
                    }
                }
            }
        }
        return card;
    }

    public List<GuideCellController> GetAllCellGridCard(List<string> idList)
    {
        List<GuideCellController> card = new List<GuideCellController>();
        // Same filter as the two methods above, but over the view's GetRoot instead of a single
        // area.
        RectTransform rect = wordBoundPlayViewController.GetRoot();
        if (rect != null && idList.Count > 0)
        {
            GuideCellController[] gridCards = rect.GetComponentsInChildren<GuideCellController>();
            if (gridCards.Length > 0)
            {
                for (int i = 0; i < gridCards.Length; i++)
                {
                    if (idList.Contains(gridCards[i].GuideId))
                    {
                        card.Add(gridCards[i]);
                    }
                }
            }
        }
        return card;
    }

    public void SettleAnimation()
    {
        wordBoundPlayViewController.SettleAnimation();
    }

    /// <summary>
    /// 获取游戏UI窗口类型数据
    /// </summary>
    public static WindowData PlayUIWindowData = new WindowData
    {
        Path = "UIPrefabs/PlayUI/PlayUI",
        UIType = UIType.Default,
        UIData = new DailyRewardGetUIData { }
    };
}
