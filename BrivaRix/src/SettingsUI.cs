/*
 * Settings dialog. It toggles local notifications through GameViewController, opens the WaitUI and
 * OptOutUI dialogs, and closes itself. Start wires the button listeners once, while UIInit
 * refreshes the notification label each time the window is initialized.
 */
using BrivaRix.NorteFen.View;
using BrivaRix.UIFramework;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 设置界面
/// </summary>
public class SettingsUI : UIWindowBase
{
    /// <summary>
    /// 推送开关
    /// </summary>
    [SerializeField]
    private Button NotifyBtn;

    [SerializeField]
    private Text NotifyText;

    /// <summary>
    /// 恢复购买
    /// </summary>
    [SerializeField]
    private Button RestoreBtn;

    /// <summary>
    /// 退出个性化广告说明
    /// </summary>
    [SerializeField]
    private Button OptOutBtn;

    [SerializeField]
    private Button CloseBtn;

    private void Start()
    {
        NotifyBtn.onClick.AddListener(() => {
            AudioManager.Instance.PlayAudio("s_click");
            // Writes through to the notification controller; the label is then rebuilt from the
            // stored setting instead of from the button state.
            GameViewController.Instance.IsNotificationEnable = !GameViewController.Instance.IsNotificationEnable;
            SetNotifyText();
        });
        RestoreBtn.onClick.AddListener(() => {
            AudioManager.Instance.PlayAudio("s_click");
            GameViewController.Instance.Show(nameof(WaitUI));
        });
        OptOutBtn.onClick.AddListener(() => {
            AudioManager.Instance.PlayAudio("s_click");
            GameViewController.Instance.Show(nameof(OptOutUI));
        });
        CloseBtn.onClick.AddListener(() => {
            AudioManager.Instance.PlayAudio("s_click");
            GameViewController.Instance.Close(nameof(SettingsUI));
        });
    }

    public override void UIInit()
    {
        SetNotifyText();
    }

    private void SetNotifyText()
    {
        // Both Settings_NotifyOn and Settings_NotifyOff must exist in TextDataPool, or this lookup
        // throws.
        NotifyText.text = ResourceManager.TextDataPool[GameViewController.Instance.IsNotificationEnable ? "Settings_NotifyOn" : "Settings_NotifyOff"].Value;
    }
}
