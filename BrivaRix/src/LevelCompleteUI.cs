/*
 * Level-complete dialog that reads the word and play time from the play controller's settle data
 * when it opens. Its next button closes the dialog by its window data and starts the next level.
 */
using BrivaRix.CallaVik.WordBound;
using BrivaRix.UIFramework;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level-complete dialog: the word found and the time taken; next starts the next level.
/// </summary>
public class LevelCompleteUI : UIWindowBase
{
    [SerializeField]
    private Text wordText;
    [SerializeField]
    private Text timeText;

    public override void UIInit(IUIData data)
    {
        SettleData settleData = MonoSingleton<PlaySaveMgr>.Instance.PlayController.GetSettleData();
        wordText.text = settleData.Word;
        // PlayTime is cut to whole seconds and then split into minutes and seconds: 125.7 becomes
        // 125, shown as 02:05, and minutes past 99 print with more digits.
        timeText.text = string.Format("{0:00}:{1:00}", (int)settleData.PlayTime / 60, (int)settleData.PlayTime % 60);
    }

    public void OnNextClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
        // Windows are closed by path, so null UIData still finds this open dialog.
        MonoSingleton<HiUIManager>.Instance.Close(PlayViewManager.GetLevelCompleteUIWindowData(null));
        PlayViewController.Instance.PlayNext();
    }
}
