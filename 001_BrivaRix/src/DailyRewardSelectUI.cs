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

    /// <summary>
    /// 可选的奖励包
    /// </summary>
    private List<Dictionary<ItemIDType, int>> packages;

    public override void UIInit()
    {
        packages = GameViewController.Instance.GetDailyReward();
        if (packages == null)
        {
            GameViewController.Instance.Close(nameof(DailyRewardSelectUI));
            return;
        }
        for (int i = 0; i < PackageBtns.Count && i < packages.Count; i++)
        {
            int index = i;
            PackageTexts[i].text = string.Format(ResourceManager.TextDataPool["DailyRewardSelectUI_Gold"].Value, packages[i][ItemIDType.GOLD]);
            PackageBtns[i].onClick.AddListener(() => OpenPackage(index));
        }
    }

    /// <summary>
    /// 领取选中的奖励包
    /// </summary>
    private void OpenPackage(int index)
    {
        AudioManager.Instance.PlayAudio("s_click");
        GameViewController.Instance.OpenRewardPackage(packages[index]);
        if (TopTipsUI.Instance != null)
            TopTipsUI.Instance.RefreshGlod();
        GameViewController.Instance.Close(nameof(DailyRewardSelectUI));
    }
}
