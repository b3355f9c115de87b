using System.Collections.Generic;
using BrivaRix.Common.Enum;
using BrivaRix.UIFramework;
using ConfigDataNameSpace;
using UnityEngine;

/// <summary>
/// The tutorial guide: shows a level's configured steps one by one on the guide layer and keeps
/// which steps are finished.
/// </summary>
public class GuideController
{
    private const string CONFIG_PATH = "GuideConfig/GuideConfig";

    private List<GuideConfigData> guideConfigs = new List<GuideConfigData>();
    private GuideSaveData saveData = new GuideSaveData();

    /// <summary>
    /// The step on the guide layer, or null when none is shown.
    /// </summary>
    public GuideConfigData CurGuide { get; private set; }

    public void Init()
    {
        TextAsset asset = Resources.Load<TextAsset>(CONFIG_PATH);
        guideConfigs = Newtonsoft.Json.JsonConvert.DeserializeObject<List<GuideConfigData>>(asset.text);
    }

    public void SetSaveData(GuideSaveData data)
    {
        saveData = data ?? new GuideSaveData();
    }

    public GuideSaveData GetSaveData()
    {
        return saveData;
    }

    /// <summary>
    /// True while the level has a step not yet finished.
    /// </summary>
    public bool OwnGuide(int levelId)
    {
        return GetNextGuide(levelId) != null;
    }

    /// <summary>
    /// Opens the guide layer with the level's next unfinished step, if any.
    /// </summary>
    public void TryShowGuide(int levelId)
    {
        CurGuide = GetNextGuide(levelId);
        if (CurGuide != null)
        {
            MonoSingleton<HiUIManager>.Instance.Show(PlayViewManager.GetGuideUIWindowData());
        }
    }

    /// <summary>
    /// Finishes the step shown and pays its SendMoneyCount, then moves on to the level's next step,
    /// or closes the layer after the last; with no step shown it does nothing.
    /// </summary>
    public void FinishStepGuide()
    {
        if (CurGuide == null)
        {
            return;
        }
        saveData.FinishedIds.Add(CurGuide.ID);
        if (CurGuide.SendMoneyCount > 0)
        {
            MonoSingleton<PlaySaveMgr>.Instance.PlayController.GameController.AddItem(ItemIDType.Test_Coin, CurGuide.SendMoneyCount, GTAGoldGetType.GTA_Free);
            PlayViewController.Instance.FlyCoins(CurGuide.SendMoneyCount);
        }
        int levelId = CurGuide.TargetLevelId;
        CurGuide = null;
        MonoSingleton<HiUIManager>.Instance.Close(PlayViewManager.GetGuideUIWindowData());
        TryShowGuide(levelId);
    }

    private GuideConfigData GetNextGuide(int levelId)
    {
        return guideConfigs.Find(guide => guide.TargetLevelId == levelId && !saveData.FinishedIds.Contains(guide.ID));
    }
}

/// <summary>
/// The guide's part of the save: the ids of the finished steps.
/// </summary>
public class GuideSaveData
{
    public List<int> FinishedIds = new List<int>();
}
