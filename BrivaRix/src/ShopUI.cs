/*
 * Shop dialog listing every product from GameViewController. Each product shows its coin content
 * and its localized price. Tapping a product calls Purchase, and the result callback shows a
 * success or failure message in TipText. UIInit hides the tip, then instantiates one item under
 * Content per product. Start only wires the close button.
 */
using BrivaRix.NorteFen.View;
using BrivaRix.UIFramework;
using HiStudioGames.IAP;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 商店界面
/// </summary>
public class ShopUI : UIWindowBase
{
    /// <summary>
    /// 商品列表的根
    /// </summary>
    [SerializeField]
    private Transform Content;

    /// <summary>
    /// 商品预制体：按钮，Coins和Price文字
    /// </summary>
    [SerializeField]
    private GameObject ItemPrefab;

    [SerializeField]
    private Button CloseBtn;

    /// <summary>
    /// 购买失败提示
    /// </summary>
    [SerializeField]
    private Text TipText;

    private void Start()
    {
        CloseBtn.onClick.AddListener(() => {
            AudioManager.Instance.PlayAudio("s_click");
            GameViewController.Instance.Close(nameof(ShopUI));
        });
    }

    public override void UIInit()
    {
        TipText.gameObject.SetActive(false);
        foreach (IAPInfoResource iap in GameViewController.Instance.GetIAPItems())
        {
            GameObject item = Instantiate(ItemPrefab, Content);
            item.name = iap.iap_key;
            item.transform.Find("Coins").GetComponent<Text>().text = GetIAPContent(iap);
            item.transform.Find("Price").GetComponent<Text>().text = GameViewController.Instance.GetIAPLocalizedPrice(iap.iap_key);
            // Each listener captures the key of its own product, so tapping an item buys that
            // item.
            string iapKey = iap.iap_key;
            item.GetComponent<Button>().onClick.AddListener(() => {
                AudioManager.Instance.PlayAudio("s_click");
                GameViewController.Instance.Purchase(iapKey, (isSuccess, key) => {
                    // The tip stays visible until the next UIInit hides it.
                    TipText.text = ResourceManager.TextDataPool[isSuccess ? "Shop_PurchaseSuccess" : "Shop_PurchaseFailed"].Value;
                    TipText.gameObject.SetActive(true);
                });
            });
        }
    }

    /// <summary>
    /// 礼包内容：var_name第1段是金币数，去广告另加说明
    /// </summary>
    public static string GetIAPContent(IAPInfoResource iap)
    {
        // The second underscore-separated part of var_name fills the coin format. For example,
        // "coins_500" gives "500", while a name without an underscore throws
        // IndexOutOfRangeException.
        string content = string.Format(ResourceManager.TextDataPool["Shop_Coins"].Value, iap.var_name.Split('_')[1]);
        // When is_removeads converts to true, the remove-ads text is appended after the coins
        // text.
        if (Convert.ToBoolean(iap.is_removeads))
            content += ResourceManager.TextDataPool["Shop_RemoveAds"].Value;
        return content;
    }
}
