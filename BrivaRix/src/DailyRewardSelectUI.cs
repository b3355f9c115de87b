/*
 * Daily-reward picker. When opened it fills one button and one gold text for each package from
 * GetDailyReward. Choosing a package opens it through GameViewController, refreshes the top gold
 * display if one exists and closes this window.
 */
using BrivaRix.Common.Enum;
using BrivaRix.NorteFen.View;
using BrivaRix.UIFramework;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 每日奖励界面
/// </summary>
public class DailyRewardSelectUI : UIWindowBase
{
    /// <summary>
    /// 奖励包按钮
    /// </summary>
    [SerializeField]
    private List<Button> PackageBtns = new List<Button>();

    /// <summary>
    /// 奖励包金币文字
    /// </summary>
    [SerializeField]
    private List<Text> PackageTexts = new List<Text>();

    public override void UIInit()
    {
        List<Dictionary<ItemIDType, int>> packages = GameViewController.Instance.GetDailyReward();
        // Index i is used on both serialized lists, so each must hold at least as many entries as
        // there are packages, and every package needs a GOLD entry for its text.
        for (int i = 0; i < packages.Count; i++)
        {
            Dictionary<ItemIDType, int> package = packages[i];
            PackageTexts[i].text = string.Format(ResourceManager.TextDataPool["DailyRewardSelectUI_Gold"].Value, package[ItemIDType.GOLD]);
            // package is declared inside the loop, so each listener captures its own package
            // rather than the last one.
            PackageBtns[i].onClick.AddListener(() => OpenPackage(package));
        }
    }

    /// <summary>
    /// 领取选中的奖励包
    /// </summary>
    private void OpenPackage(Dictionary<ItemIDType, int> package)
    {
        AudioManager.Instance.PlayAudio("s_click");
        GameViewController.Instance.OpenRewardPackage(package);
        if (TopTipsUI.Instance != null)
            TopTipsUI.Instance.RefreshGold();
        GameViewController.Instance.Close(nameof(DailyRewardSelectUI));
    }
}
