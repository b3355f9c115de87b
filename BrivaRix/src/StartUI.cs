/*
 * Drives the start screen: it shows the background and logo effects, the current level on the play
 * button, the Facebook connect button and reward, and a special-offer gift button, and hosts a
 * shared top toolbar. UIInit must run before UIDataChanged or UIReActive, since it creates the
 * toolbar they use and then calls UIDataChanged itself. The Facebook login state is read back from
 * GameViewController one second after UIInit and then every 51 frames in Update, so the connect
 * button follows later changes without new data being pushed. After UIInit, the daily reward or
 * special offer popup is checked after a short delay.
 */
using BrivaRix.NorteFen.View;
using BrivaRix.NorteFen.View.Data;
using BrivaRix.UIFramework;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 开始界面
/// </summary>
public class StartUI : UIWindowBase
{
    /// <summary>
    /// 开始按钮
    /// </summary>
    [SerializeField]
    private Button LevelBtn;

    /// <summary>
    /// 连接按钮
    /// </summary>
    [SerializeField]
    private Button ConnectBtn;

    /// <summary>
    /// 关卡文字
    /// </summary>
    [SerializeField]
    private Text LevelText;

    /// <summary>
    /// 连接按钮文字
    /// </summary>
    [SerializeField]
    private Text ConnectText;

    /// <summary>
    /// 登出按钮文字
    /// </summary>
    [SerializeField]
    private Text LogOutText;

    /// <summary>
    /// 背景图片
    /// </summary>
    [SerializeField]
    private Image BgImg;

    /// <summary>
    /// 图标
    /// </summary>
    [SerializeField]
    private Image LogoImg;

    /// <summary>
    /// 脸书图片
    /// </summary>
    [SerializeField]
    private Image FaceBookImg;

    /// <summary>
    /// FB奖励图片
    /// </summary>
    [SerializeField]
    private Image RewardImg;

    /// <summary>
    /// 返回奖励文字
    /// </summary>
    [SerializeField]
    private Text RewardCoinText;

    /// <summary>
    /// fb返回物体
    /// </summary>
    [SerializeField]
    private GameObject RewardObj;

    /// <summary>
    /// 下物体根
    /// </summary>
    [SerializeField]
    private GameObject bottomObj;

    /// <summary>
    /// 上物体根
    /// </summary>
    [SerializeField]
    private GameObject topObj;

    /// <summary>
    /// 开始物体
    /// </summary>
    [SerializeField]
    private Transform startObj;

    /// <summary>
    /// 购买礼物按钮
    /// </summary>
    [SerializeField]
    private Button BuyBoxBg;

    /// <summary>
    /// startUI的数据
    /// </summary>
    private StartUIData currentUIData;

    /// <summary>
    /// 顶部工具栏
    /// </summary>
    private TopTipsUI topTipsUI;

    /// <summary>
    /// 是否首次初始化
    /// </summary>
    private bool isFirst = true;

    /// <summary>
    /// Gift effect spawned under BuyBoxBg by ShowSpecialOfferGift; kept so it can be re-layered, or
    /// destroyed when the button is shown again.
    /// </summary>
    private GameObject Gift;

    [SerializeField
        ]
    private RectTransform effecPoint;

    [SerializeField
        ]
    private RectTransform bgimage;

    /// <summary>
    /// Logo particle effect placed under effecPoint; once it is set, SetBGEffect does nothing more,
    /// so the logo is spawned at most once per window.
    /// </summary>
    private RectTransform effect;

    [SerializeField
        ]
    private Canvas baseCanvas;

    /// <summary>
    /// Frame counter for the login-state poll in Update; reset to 0 each time it passes 50.
    /// </summary>
    private int index = 0;

    private void Start()
    {
        SetBg(GameViewController.Instance.GetBgKey());
        //开始按钮
        if (LevelBtn != null)
        {
            LevelBtn.onClick.AddListener(() => {
                AudioManager.Instance.PlayAudio("s_click");
                // Reads currentUIData at click time, so it starts whatever level the latest
                // UIDataChanged or poll stored.
                GameViewController.Instance.PlayGame(currentUIData.CurrentLevelId);
            });
        }

        //连接按钮
        if (ConnectBtn != null)
        {
            ConnectBtn.onClick.AddListener(() => {
                AudioManager.Instance.PlayAudio("s_click");
                GameViewController.Instance.Show("FaceBookLoadingUI");
            });
        }
        Camera.main.backgroundColor = Color.white;
        SetBGEffect();
    }

    public void SetBGEffect()
    {
        if (effect == null)
        {
            // The prefab is looked up per app id under Resources; if the prefab, its instance or
            // its RectTransform is missing, the window simply gets no logo effect.
            GameObject prefab = Resources.Load("Logo/Effect_Particle" + "/Logo_" + HiStudioGames.App.AppService.AppId) as GameObject;
            if (prefab != null)
            {
                GameObject effectObject = Instantiate(prefab);
                if (effectObject != null)
                {
                    effect = effectObject.GetComponent<RectTransform>();
                    if (effect != null)
                    {
                        effect.SetParent(effecPoint);
                        effect.localScale = Vector3.one;
                        effect.localPosition = Vector3.zero;
                        effect.localRotation = Quaternion.identity;
                        var effectLayerSet = effectObject.GetComponent<LogoScripts.ParticleLayerSet>();
                        if (effectLayerSet != null)
                        {
                            // The particles are sorted against this window's canvas order, so they
                            // follow baseCanvas rather than a fixed value.
                            effectLayerSet.TargetLayer = baseCanvas.sortingOrder;
                            effectLayerSet.SetTargetLowLayer();
                        }
                    }
                }
            }
        }
    }

    public override void UIInit(IUIData uiData)
    {
        if (topTipsUI == null)
        {
            topTipsUI = GameViewController.Instance.ShowTopTipsUI(topObj.transform);
        }

        // uiData must be a StartUIData; any other type makes the cast throw.
        StartUIData data = (StartUIData)uiData;
        if (isFirst)
        {
            // On the first init the passed data is marked as logged in, which hides the connect
            // button until DelayRefresh reads the real state a second later; this also changes the
            // caller's object.
            data.IsFBLogin = true;
            isFirst = false;
        }

        // Must follow the toolbar creation above, because UIDataChanged calls topTipsUI.InitUI.
        UIDataChanged(data);

        currentUIData = data;

        #region 检查领取礼物并弹出界面

        // Runs as a coroutine, so the popup check happens half a second later while the gift
        // button below is updated at once.
        StartCoroutine(CheckDailyReward());

        ShowSpecialOfferGift();

        #endregion 检查领取礼物并弹出界面

        LevelBtn.gameObject.SetAct(true);

        StartCoroutine(DelayRefresh());
    }

    IEnumerator DelayRefresh()
    {
        // After one second, fresh start data from GameViewController replaces currentUIData and
        // decides the connect button's visibility.
        yield return new WaitForSeconds(1f);
        currentUIData = GameViewController.Instance.GetStartUIData();
        if (currentUIData.IsFBLogin)
        {
            ConnectBtn.gameObject.SetActive(false);
            ConnectText.gameObject.SetActive(false);
        }
        else
        {
            ConnectBtn.gameObject.SetActive(true);
            ConnectText.gameObject.SetActive(true);
        }
    }

    public void Update()
    {
        ++index;
        // index has to reach 51 before this passes, so the poll runs once every 51 frames, about
        // 1.2 times a second at 60 fps.
        if (index>50)
        {
            index = 0;
            currentUIData = GameViewController.Instance.GetStartUIData();
            if (currentUIData.IsFBLogin)
            {
                ConnectBtn.gameObject.SetActive(false);
                ConnectText.gameObject.SetActive(false);
            }
            else
            {
                ConnectBtn.gameObject.SetActive(true);
                ConnectText.gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// UI数据更新时通知本UI
    /// </summary>
    /// <param name="uiData"></param>
    public override void UIDataChanged(IUIData uiData)
    {
        StartUIData data = (StartUIData)uiData;
        // The toolbar is reset for the start screen on every data change, not only on init.
        topTipsUI.InitUI(TopTipsUI.TopTipUIType.StartUI);

        // Level text is rebuilt only on the first call or when the level changed; level 1 shows
        // the StartUI_Play text, while level 7 formats StartUI_LevelText with 7.
        if (currentUIData == null || data.CurrentLevelId != currentUIData.CurrentLevelId)
        {
            LevelText.text = data.CurrentLevelId == 1 ? ResourceManager.TextDataPool["StartUI_Play"].Value : string.Format(ResourceManager.TextDataPool["StartUI_LevelText"].Value, data.CurrentLevelId);
        }

        // A reward of zero or less hides the coin label rather than showing an empty amount.
        if (data.FBConnectReward > 0)
        {
            RewardCoinText.text = string.Format(ResourceManager.TextDataPool["StartUI_GoldCoinText"].Value, data.FBConnectReward);
            RewardCoinText.gameObject.SetActive(true);
        }
        else
        {
            RewardCoinText.gameObject.SetActive(false);
        }

        if (data.IsFBLogin)
        {
            ConnectBtn.gameObject.SetActive(false);
            ConnectText.gameObject.SetActive(false);
        }
        else
        {
            ConnectBtn.gameObject.SetActive(true);
            ConnectText.gameObject.SetActive(true);
        }


        // Stored last so the level comparison above still sees the previous data.
        currentUIData = data;
    }

    public override void ShowBanner(BannerType bannerType, float bannerHeight)
    {
        // topObj is put back at zero first, so repeated banner calls don't add up offsets; a
        // banner type not handled below leaves it at zero.
        topObj.transform.localPosition = Vector3.zero;
        Debug.Log("bannerHeight:" + bannerHeight);
        switch (bannerType)
        {
            case BannerType.Up:
                Vector3 posiUp = topObj.transform.localPosition;
                // An upper banner pushes the top bar down by its height; bannerHeight 150 puts
                // topObj at y = -150.
                posiUp.y = -bannerHeight;
                topObj.transform.localPosition = posiUp;
                break;

            case BannerType.Down:
                Vector3 posiDown = bottomObj.transform.localPosition;
                posiDown.y = 0;
                topObj.transform.localPosition = posiDown;
                break;
        }
    }

    /// <summary>
    /// 界面重新打开
    /// </summary>
    public override void UIReActive()
    {
        // Reopening refreshes the gift button and the toolbar but not the level text; the connect
        // button is kept current by the poll in Update.
        ShowSpecialOfferGift();
        StartUIData data = GameViewController.Instance.GetStartUIData();
        topTipsUI.InitUI(TopTipsUI.TopTipUIType.StartUI);
    }

    /// <summary>
    /// 检查是否弹出每日奖励,相应商品推荐的界面
    /// </summary>
    IEnumerator CheckDailyReward()
    {
        yield return new WaitForSeconds(0.5f);
        // The daily reward takes priority. The special offer opens only when no daily reward is
        // due and the offer window has not already been opened, so at most one popup appears.
        if (GameViewController.Instance.CheckRewardShow())
        {
            GameViewController.Instance.Show(nameof(DailyRewardSelectUI));
        }
        else if (GameViewController.Instance.CheckSpecialOfferShow() && !GameViewController.Instance.SpecialRecommendUIHasOpen)
        {
            GameViewController.Instance.Show(nameof(SpecialOfferUI));
        }
    }

    /// <summary>
    /// 设置背景和背景特效
    /// </summary>
    private void SetBg(string bgKey)
    {
        BgImg.sprite = ResourceManager.TexturePool[bgKey];
        // A background effect is added only when the effect pool has an entry under the same key
        // as the background sprite.
        if (ResourceManager.EffectPool.ContainsKey(bgKey))
        {
            GameObject effect = GameObject.Instantiate(ResourceManager.EffectPool[bgKey]);
            effect.transform.parent = BgImg.transform;
            effect.transform.localPosition = Vector3.zero;
            effect.transform.localRotation = Quaternion.identity;
            effect.transform.localScale = Vector3.one;


            if (effect.GetComponent<LogoScripts.ParticleLayerSet>() != null)
            {
                // Targets one order lower than the gift effect, which uses MaxSortingOrder itself.
                effect.GetComponent<LogoScripts.ParticleLayerSet>().TargetLayer = MaxSortingOrder - 1;
                effect.GetComponent<LogoScripts.ParticleLayerSet>().SetTargetLowLayer();
            }
        }
    }

    /// <summary>
    /// 促销liwu
    /// </summary>
    void ShowSpecialOfferGift()
    {
        if (GameViewController.Instance.CheckSpecialOfferShow())
        {
            // If the button is already visible, the existing gift is only re-layered and nothing
            // is recreated, so repeated calls don't stack effects or listeners.
            if (BuyBoxBg.gameObject.activeSelf)
            {
                if (Gift)
                {
                    Gift.GetComponent<LogoScripts.ParticleLayerSet>().TargetLayer = MaxSortingOrder;
                    Gift.GetComponent<LogoScripts.ParticleLayerSet>().SetTargetLowLayer();
                }
                return;
            }
            BuyBoxBg.gameObject.SetAct(true);


            // The gift effect and click listener are created each time the button goes from hidden
            // to shown, replacing the previous ones.
            if (Gift)
                Destroy(Gift);
            Gift = Instantiate(ResourceManager.EffectPool["StartUI_BuyBox_01"]);

            Gift.GetComponent<LogoScripts.ParticleLayerSet>().TargetLayer = MaxSortingOrder;
            Gift.GetComponent<LogoScripts.ParticleLayerSet>().SetTargetLowLayer();

            Gift.transform.parent = BuyBoxBg.transform;
            Gift.transform.localPosition = new Vector3(5, 5, 0);
            Gift.transform.localRotation = Quaternion.identity;
            Gift.transform.localScale = Vector3.one;
            // Clearing first keeps a single click handler however often the button is shown again.
            BuyBoxBg.onClick.RemoveAllListeners();
            BuyBoxBg.onClick.AddListener(() => {
                AudioManager.Instance.PlayAudio("s_click");

                // The offer is checked again on click because it may have ended since the button
                // was shown.
                if (GameViewController.Instance.CheckSpecialOfferShow())
                {
                    GameViewController.Instance.Show(nameof(SpecialOfferUI));
                }
            });
        }
        else
        {
            // The gift object is left in place and is destroyed only when the button is next
            // shown.
            BuyBoxBg.gameObject.SetAct(false);
        }
    }

    private System.Collections.IEnumerator AutoEnter()
    {
        yield return 1;
        GameViewController.Instance.PlayGame(currentUIData.CurrentLevelId);
    }
}
