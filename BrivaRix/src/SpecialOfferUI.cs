/*
 * Promotion dialog for the single recommended one-time pack. UIInit fetches the recommendation and
 * closes the window at once if there is none. Otherwise it fills the content through
 * ShopUI.GetIAPContent and shows the localized price. The buy listener purchases whatever pack the
 * iap field holds from the last UIInit. A successful purchase closes the window, while a failure
 * shows the tip and leaves the window open for retrying.
 */
using BrivaRix.NorteFen.View;
using BrivaRix.UIFramework;
using HiStudioGames.IAP;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 促销礼包界面
/// </summary>
public class SpecialOfferUI : UIWindowBase
{
    [SerializeField]
    private Button BuyBtn;

    [SerializeField]
    private Button CloseBtn;

    /// <summary>
    /// 礼包内容文字
    /// </summary>
    [SerializeField]
    private Text ContentText;

    [SerializeField]
    private Text PriceText;

    /// <summary>
    /// 购买失败提示
    /// </summary>
    [SerializeField]
    private Text TipText;

    /// <summary>
    /// 推荐的礼包
    /// </summary>
    private IAPInfoResource iap;

    private void Start()
    {
        BuyBtn.onClick.AddListener(() => {
            AudioManager.Instance.PlayAudio("s_click");
            // iap must have been set by UIInit; the buy button is reachable only when a
            // recommendation was found.
            GameViewController.Instance.Purchase(iap.iap_key, (isSuccess, iapKey) => {
                if (isSuccess)
                {
                    GameViewController.Instance.Close(nameof(SpecialOfferUI));
                }
                else
                {
                    TipText.text = ResourceManager.TextDataPool["Shop_PurchaseFailed"].Value;
                    TipText.gameObject.SetActive(true);
                }
            });
        });
        CloseBtn.onClick.AddListener(() => {
            AudioManager.Instance.PlayAudio("s_click");
            GameViewController.Instance.Close(nameof(SpecialOfferUI));
        });
    }

    public override void UIInit()
    {
        iap = GameViewController.Instance.GetOnceIAPRecommend();
        if (iap == null)
        {
            // With no unbought one-time pack left, the window closes itself before any text is
            // filled.
            GameViewController.Instance.Close(nameof(SpecialOfferUI));
            return;
        }
        ContentText.text = ShopUI.GetIAPContent(iap);
        PriceText.text = GameViewController.Instance.GetIAPLocalizedPrice(iap.iap_key);
        TipText.gameObject.SetActive(false);
    }
}
