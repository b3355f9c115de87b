/*
 * Shows a waiting panel while a purchase restore runs, then swaps to a success or failure panel
 * whose OK button closes the window. UIInit wires the Loading component's callbacks before
 * activating its object, because enabling that object starts the restore.
 */
using BrivaRix.NorteFen.View;
using BrivaRix.NorteFen.View.Data;
using BrivaRix.UIFramework;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 等待界面
/// </summary>
public class WaitUI : UIWindowBase
{
    /// <summary>
    /// 等待动画
    /// </summary>
    [SerializeField]
    private GameObject LoadingObj;

    /// <summary>
    /// 等待失败
    /// </summary>
    [SerializeField]
    private GameObject LoadingFailedObj;

    /// <summary>
    /// 等待成功
    /// </summary>
    [SerializeField]
    private GameObject LoadingSuccessObj;

    /// <summary>
    /// 失败确认按钮
    /// </summary>
    [SerializeField]
    private Button FailedOkBtn;

    /// <summary>
    /// 成功的确认按钮
    /// </summary>
    [SerializeField]
    private Button SuccessOkBtn;

    /// <summary>
    /// 等待界面数据
    /// </summary>
    private WaitUIData currentUiData;

    private void Start()
    {
        if (SuccessOkBtn != null)
        {
            SuccessOkBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayAudio("s_click");
                // Both OK buttons call Close without naming a window.
                HiUIManager.Instance.Close();
            });
        }

        if (FailedOkBtn != null)
        {
            FailedOkBtn.onClick.AddListener(() => {
                AudioManager.Instance.PlayAudio("s_click");
                HiUIManager.Instance.Close();
            });
        }
    }

    public override void UIInit()
    {
        Loading loading = LoadingObj.GetComponent<Loading>();
        // Success and failure each leave exactly one of the three panels active.
        loading.SuccessAction = () =>
        {
            LoadingObj.SetActive(false);
            LoadingFailedObj.SetActive(false);
            LoadingSuccessObj.SetActive(true);
        };
        loading.FailAction = () =>
        {
            LoadingObj.SetActive(false);
            LoadingFailedObj.SetActive(true);
            LoadingSuccessObj.SetActive(false);
        };
        loading.NothingAction = () =>
        {
            // Closes this window by name instead of switching panels.
            GameViewController.Instance.Close(nameof(WaitUI));
        };


        // Activating LoadingObj last triggers Loading.OnEnable, so the callbacks above are already
        // assigned when its coroutine calls them; the result panels start hidden.
        LoadingObj.SetActive(true);
        LoadingFailedObj.SetActive(false);
        LoadingSuccessObj.SetActive(false);
    }
}
