// A plain stand-in view for the browser host: the window shows the address it was opened for instead of the page.
using BrivaRix.UIFramework;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 网页界面
/// </summary>
public class WebViewUI : UIWindowBase
{
    /// <summary>
    /// 要打开的网址
    /// </summary>
    public static string Url;

    [SerializeField]
    private Text UrlText;

    [SerializeField]
    private Button CloseBtn;

    private void Start()
    {
        CloseBtn.onClick.AddListener(() => {
            AudioManager.Instance.PlayAudio("s_click");
            HiUIManager.Instance.Close();
        });
    }

    public override void UIInit()
    {
        UrlText.text = Url;
    }

    public override void UIReActive()
    {
        UrlText.text = Url;
    }
}
