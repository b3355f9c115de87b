/*
 * Runs the top toolbar shared by the start, pack and level screens. InitUI picks which buttons and
 * level widgets are visible for the calling screen and the game's UI flow, then refreshes the
 * level and gold text. Button listeners are wired once in Start, and all of them ignore clicks
 * while ShieldButtonClick(true) is in effect. Gold changes are shown by coroutines that step the
 * displayed number toward the stored gold count, one of them after a floating "+N" label fades
 * out, and that one can report completion through a callback.
 */
using BrivaRix.Common.Enum;
using BrivaRix.NorteFen.View;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 顶部提示工具栏
/// </summary>
public class TopTipsUI : MonoBehaviour
{
    private static TopTipsUI instance = null;
    public static TopTipsUI Instance
    {
        get
        {
            // The lookup runs on every access. It searches the UI root's active children and
            // overwrites the cached field, so it yields null when no toolbar is found there.
            instance = MonoSingleton<BrivaRix.UIFramework.HiUIManager>.Instance.UIRoot.GetComponentInChildren<TopTipsUI>();
            return instance;
        }
    }
    public enum TopTipUIType
    {
        StartUI,
        PackUI,
        LevelUI
    }

    /// <summary>
    /// 设置按钮
    /// </summary>
    [SerializeField] private Button SettingsBtn;

    /// <summary>
    /// 地图按钮
    /// </summary>
    [SerializeField] private Button MapBtn;

    /// <summary>
    /// 房子按钮
    /// </summary>
    [SerializeField] private Button HomeBtn;

    /// <summary>
    /// 增加金钱按钮
    /// </summary>
    [SerializeField] private Button ShopBtn;

    /// <summary>
    /// 购买建议按钮
    /// </summary>
    [SerializeField] private Button RecommendBtn;

    /// <summary>
    /// 关卡文字
    /// </summary>
    [SerializeField] private Text CurrentLevelTxt;

    /// <summary>
    /// 关卡显示的文字
    /// </summary>
    [SerializeField] private Text LevelNumTxt;

    /// <summary>
    /// 金币数量文字
    /// </summary>
    [SerializeField] private Text GoleCountTxt;

    /// <summary>
    /// 关卡文字底框
    /// </summary>
    [SerializeField] private Image LevelBgImg;

    /// <summary>
    /// 关卡的显示
    /// </summary>
    [SerializeField] private GameObject LevelShowObj;

    /// <summary>
    /// 父段的物体
    /// </summary>
    [SerializeField] private GameObject ParentObj;

    /// <summary>
    /// 偏移动画
    /// </summary>
    [SerializeField] private RectTransform MoveUpAnimation;

    /// <summary>
    /// 偏移动画的Alpha
    /// </summary>
    [SerializeField] private CanvasGroup MoveUpAnimationRenderGroup;

    /// <summary>
    /// 偏移动画的AddNumber
    /// </summary>
    [SerializeField] private Text AddNumberLabel;

    public Transform GoldTransform;


    /// <summary>
    /// 看窗体的类型
    /// </summary>
    private TopTipUIType topTipUIType;

    /// <summary>
    /// 是否屏蔽按钮
    /// </summary>
    private bool isShieldButton = false;

    /// <summary>
    /// Visibility flags for one InitUI call; any flag not set stays false, so anything not listed
    /// for a screen is hidden.
    /// </summary>
    public class TopTipsUIData
    {
        public bool SettingsBtnShow { get; set; }

        public bool MapBtnShow { get; set; }

        public bool HomeBtnShow { get; set; }

        public bool AddGoldObjShow { get; set; }

        public bool LevelShowObjShow { get; set; }

        public bool RecommendShow { get; set; }

        public int GoldCount { get; set; }

        public int CurrentLevelId { get; set; }

        public bool SetLevelBgShow { get; set; }

    }

    private void Start()
    {
        if (RecommendBtn != null)
        {
            RecommendBtn.onClick.AddListener(() => {
                // Set by ShieldButtonClick; each toolbar button returns here, with no sound or
                // action, while the flag is true.
                if(isShieldButton)
                {
                    return;
                }
                AudioManager.Instance.PlayAudio("s_click");
                GameViewController.Instance.Show(nameof(SpecialOfferUI));
            });
        }

        if (SettingsBtn != null)
        {
            SettingsBtn.onClick.AddListener(() => {
                if (isShieldButton)
                {
                    return;
                }
                AudioManager.Instance.PlayAudio("s_click");
                GameViewController.Instance.Show(nameof(SettingsUI));
            });
        }

        if (ShopBtn != null)
        {
            ShopBtn.onClick.AddListener(() => {
                if (isShieldButton)
                {
                    return;
                }
                AudioManager.Instance.PlayAudio("s_click");
                GameViewController.Instance.Show(nameof(ShopUI));
            });
        }

        if (MapBtn != null)
        {
            MapBtn.onClick.AddListener(() => {
                if (isShieldButton)
                {
                    return;
                }
                AudioManager.Instance.PlayAudio("s_click");
                // From the level screen, gameplay is exited before the pack screen opens; from
                // other screens the pack screen opens directly.
                if (topTipUIType == TopTipUIType.LevelUI)
                {
                    GameViewController.Instance.ExitGamePlay();
                }
                GameViewController.Instance.Show(nameof(PackUI));
            });
        }

        if (HomeBtn != null)
        {
            HomeBtn.onClick.AddListener(() => {
                if (isShieldButton)
                {
                    return;
                }
                AudioManager.Instance.PlayAudio("s_click");
                if (topTipUIType == TopTipUIType.LevelUI)
                {
                    GameViewController.Instance.ExitGamePlay();
                }
                GameViewController.Instance.Show(nameof(StartUI));
            });
        }
    }

    public void InitUI(TopTipUIType uiType)
    {
        // Stored so the map and home handlers know whether they must exit gameplay.
        this.topTipUIType = uiType;
        TopTipsUIData data = null;
        switch (uiType)
        {
            case TopTipUIType.StartUI:
                data = new TopTipsUIData()
                {
                    HomeBtnShow = false,
                    SettingsBtnShow = true,
                };
                // The map button stays hidden on the start screen for both listed flows, and for
                // any other flow because the flag defaults to false.
                switch (GameViewController.Instance.GetGameUIType())
                {
                    case GameUIType.STARTUI_PACKUI_LEVELUI:
                        data.MapBtnShow = false;
                        break;
                    case GameUIType.STARTUI_LEVELUI:
                        data.MapBtnShow = false;
                        break;
                }

                data.AddGoldObjShow = true;
                data.LevelShowObjShow = false;
                data.RecommendShow = GameViewController.Instance.CheckSpecialOfferShow();
                break;

            case TopTipUIType.PackUI:
                data = new TopTipsUIData()
                {
                    SettingsBtnShow = true,
                    AddGoldObjShow = true,
                    MapBtnShow = false,
                    HomeBtnShow = true,
                    RecommendShow = false,
                    LevelShowObjShow = false,
                };
                break;

            case TopTipUIType.LevelUI:
                data = new TopTipsUIData()
                {
                    HomeBtnShow = false,
                    SettingsBtnShow = true,
                };
                // In the start-pack-level flow the level screen shows the map button, and in the
                // start-level flow it shows the home button instead; other flows show neither.
                switch (GameViewController.Instance.GetGameUIType())
                {
                    case GameUIType.STARTUI_PACKUI_LEVELUI:
                        data.MapBtnShow = true;
                        break;
                    case GameUIType.STARTUI_LEVELUI:
                        data.MapBtnShow = false;
                        data.HomeBtnShow = true;
                        break;
                }
                data.SetLevelBgShow = true;
                data.AddGoldObjShow = true;
                data.LevelShowObjShow = true;
                break;

            // An unknown type leaves data null, so visibilities stay as they were and only the
            // level and gold text below are updated.
            default:
                break;

        }

        SetCurrentLevelId(GameViewController.Instance.GetCurrentLevelId());
        // Gold is read from the item store under ItemIDType.GOLD.
        SetGoldCount(GameViewController.Instance.GetItemDB()[ItemIDType.GOLD]);

        if (data != null)
        {
            // Each widget is optional; a null reference is skipped rather than failing.
            if (LevelBgImg != null)
                LevelBgImg.gameObject.SetActive(data.SetLevelBgShow);

            if (ShopBtn != null)
                ShopBtn.gameObject.SetActive(data.AddGoldObjShow);

            if (LevelShowObj != null)
                LevelShowObj.SetActive(data.LevelShowObjShow);

            if (RecommendBtn != null)
                RecommendBtn.gameObject.SetActive(data.RecommendShow);

            if (SettingsBtn != null)
                SettingsBtn.gameObject.SetActive(data.SettingsBtnShow);

            if (MapBtn != null)
                MapBtn.gameObject.SetActive(data.MapBtnShow);

            if (HomeBtn != null)
                HomeBtn.gameObject.SetActive(data.HomeBtnShow);
        }
        // The toolbar is snapped back to its anchor before the safe-area adjustment is applied.
        gameObject.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        GameViewController.Instance.UISafeArea(transform);
    }

    public void SetCurrentLevelId(int levelId)
    {
        // The level id fills the StartUI_LevelText format, the same text the start screen's play
        // button uses.
        if (CurrentLevelTxt != null)
            CurrentLevelTxt.text = string.Format(ResourceManager.TextDataPool["StartUI_LevelText"].Value, levelId.ToString());
    }
    
    public void SetGoldCount(int GoldCount)
    {
        if(GoleCountTxt != null)
            GoleCountTxt.text = GoldCount.ToString();

    }

    public void RefreshGold()
    {
        // Only starts the count-up; the stored gold must already hold the new value, since the
        // coroutine reads it as its target.
        StartCoroutine(PlayAnimation());
    }

    public void RefreshGoldAndShowAddNumber(int addNumber,System.Action FinishCallback)
    {
        // The label is set now but becomes visible only when the coroutine raises the group's
        // alpha after 0.3 s.
        AddNumberLabel.text = "+" + addNumber.ToString();
        StartCoroutine(PlayAnimationAndShowAddNumber(FinishCallback));
    }

    private System.Collections.IEnumerator PlayAnimation()
    {
        yield return new WaitForSeconds(1f);
        float count = 0f;
        for(int i = 0; i < 10; ++i)
        {
            count += 0.1f;
            yield return new WaitForSeconds(0.025f);
            // Each step lerps from the currently shown value toward the stored gold as t rises by
            // 0.1. From 100 toward 200, step one shows 110 and step two Lerp(110, 200, 0.2) = 128.
            // The text must hold a plain integer, or int.Parse throws.
            int shown = (int)Mathf.Lerp(int.Parse(GoleCountTxt.text), GameViewController.Instance.GetItemDB()[ItemIDType.GOLD], count);
            GoleCountTxt.text = shown.ToString();
        }

        // The final assignment makes the shown value exact, since the float steps and the int
        // truncation can stop short of the target.
        GoleCountTxt.text = GameViewController.Instance.GetItemDB()[ItemIDType.GOLD].ToString();
    }

    private System.Collections.IEnumerator PlayAnimationAndShowAddNumber(System.Action FinishCallback)
    {
        yield return new WaitForSeconds(0.3f);
        
        MoveUpAnimationRenderGroup.alpha = 1f;

        // The label stays fully visible for 2.5 s before fading.
        yield return new WaitForSeconds(2.5f);
        float waittimer = 0.5f;

        WaitForEndOfFrame endOfFrame = new WaitForEndOfFrame();
        while (true)
        {
            yield return endOfFrame;
            waittimer -= Time.deltaTime;
            // Alpha fades from 1 over 0.5 s until it goes under 0.05.
            MoveUpAnimationRenderGroup.alpha = Mathf.Lerp(0f, 1f, waittimer / 0.5f);
            // With the 0.5 s fade, this stops once about 0.025 s remain, after roughly 29 frames
            // at 60 fps.
            if (MoveUpAnimationRenderGroup.alpha < 0.05)
            {
                break;
            }
        }

        // The same ten-step count-up as PlayAnimation, run only after the label has faded.
        float count = 0f;
        for (int i = 0; i < 10; ++i)
        {
            count += 0.1f;
            yield return new WaitForSeconds(0.025f);
            int shown = (int)Mathf.Lerp(int.Parse(GoleCountTxt.text), GameViewController.Instance.GetItemDB()[ItemIDType.GOLD], count);
            GoleCountTxt.text = shown.ToString();
        }

        GoleCountTxt.text = GameViewController.Instance.GetItemDB()[ItemIDType.GOLD].ToString();

        // The callback runs only when it is bound to an object; a delegate to a static method has
        // a null Target and is skipped.
        if (FinishCallback != null && FinishCallback.Target != null)
        {
            FinishCallback();
        }
    }


    public void ShieldButtonClick(bool isOpen)
    {
        // true blocks every toolbar button and false re-enables them; InitUI does not reset the
        // flag.
        this.isShieldButton = isOpen;
    }
}
