/*
 * Builds the chapter list: it places the top toolbar, then adds one button per chapter in
 * LevelShowController's chapter library, labelled with the chapter's localized name and its
 * first-to-last level range. A chapter's button is enabled only when its first level is at or
 * below the furthest unlocked level. Clicking it closes this window and starts the furthest
 * unlocked level inside that chapter.
 */
using BrivaRix.NorteFen.View;
using BrivaRix.UIFramework;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 章节界面
/// </summary>
public class PackUI : UIWindowBase
{
    /// <summary>
    /// 顶部工具栏的根
    /// </summary>
    [SerializeField]
    private Transform topObj;

    /// <summary>
    /// 章节列表的根
    /// </summary>
    [SerializeField]
    private Transform Content;

    /// <summary>
    /// 章节预制体：按钮，Name和Levels文字
    /// </summary>
    [SerializeField]
    private GameObject ItemPrefab;

    public override void UIInit()
    {
        GameViewController.Instance.ShowTopTipsUI(topObj).InitUI(TopTipsUI.TopTipUIType.PackUI);
        int maxLevelId = GameViewController.Instance.GetMaxLevelId();
        foreach (ChapterBaseInfo chapter in LevelShowController.Instance.ChapterLibrary.Values)
        {
            // The chapter's levelId list must hold at least one id, because both ends are read by
            // index.
            int firstLevelId = chapter.levelId[0];
            int lastLevelId = chapter.levelId[chapter.levelId.Count - 1];
            GameObject item = Instantiate(ItemPrefab, Content);
            item.name = chapter.config.NameId;
            item.transform.Find("Name").GetComponent<Text>().text = ResourceManager.TextDataPool[chapter.config.NameId].Value;
            // The PackUI_Levels format text receives the first id as {0} and the last id as {1}.
            item.transform.Find("Levels").GetComponent<Text>().text = string.Format(ResourceManager.TextDataPool["PackUI_Levels"].Value, firstLevelId, lastLevelId);
            // 第一关已解锁的章节可玩，进入其中最远的已解锁关卡
            Button btn = item.GetComponent<Button>();
            btn.interactable = firstLevelId <= maxLevelId;
            btn.onClick.AddListener(() => {
                AudioManager.Instance.PlayAudio("s_click");
                GameViewController.Instance.Close(nameof(PackUI));
                // maxLevelId is the value read when the list was built. For example, with max 12,
                // chapter 11–20 starts level 12, while a passed chapter 1–10 starts level 10.
                GameViewController.Instance.PlayGame(Math.Min(maxLevelId, lastLevelId));
            });
        }
    }
}
