/*
 * Runs an opt-out window. On start, it wires three optional buttons, each playing a click sound:
 * one closes the window through the UI manager, and the other two open an in-app web view on one
 * of two ad-choice sites. It then fills the label's format placeholders with hex colors from the
 * text data pool and applies the pool's font size.
 */
using UnityEngine;
using UnityEngine.UI;
using BrivaRix.UIFramework;
using TMPro;
using BrivaRix.NorteFen.View;

public class OptOutUI : UIWindowBase
{
    [SerializeField]
    private Button ClostBtn;
    [SerializeField]
    private Button YourAdChoicesBtn;
    [SerializeField]
    private Button NetWorkBtn;
    [SerializeField]
    private TextMeshProUGUI TextMeshProUGUI;
    // Start is called before the first frame update
    void Start()
    {
        if(ClostBtn != null)
            ClostBtn.onClick.AddListener(() => { 
                AudioManager.Instance.PlayAudio("s_click");
                HiUIManager.Instance.Close();
            });
        if (YourAdChoicesBtn != null)
            YourAdChoicesBtn.onClick.AddListener(() => {
                AudioManager.Instance.PlayAudio("s_click");
                ClickOpenURL_youradchoices(); 
            });
        if (NetWorkBtn != null)
            NetWorkBtn.onClick.AddListener(() => {
                AudioManager.Instance.PlayAudio("s_click");
                ClickOpenURL_networkadvertising(); 
            });

        Color blue = ResourceManager.TextDataPool["Opt_OutSteps_ContentColor"].FontColor;
        Color yellow = ResourceManager.TextDataPool["Opt_OutSteps_UrlColor"].FontColor;
        // The label's own text must carry placeholders {0}, {1} and {2}: the content color fills
        // {0} and the URL color fills both {1} and {2}.
        TextMeshProUGUI.text = string.Format(TextMeshProUGUI.text, ColorToHex(blue), ColorToHex(yellow), ColorToHex(yellow));

        TextMeshProUGUI.fontSize = ResourceManager.TextDataPool["Opt_OutSteps_ContentColor"].FontSize;
    }

    public void ClickOpenURL_youradchoices()
    {
        // The static address is assigned before the web view is shown, and the two lines keep that
        // order.
        WebViewUI.Url = "http://www.youradchoices.com";
        GameViewController.Instance.Show("UIWebView");
    }

    public void ClickOpenURL_networkadvertising()
    {
        WebViewUI.Url = "http://www.networkadvertising.org";
        GameViewController.Instance.Show("UIWebView");
    }
    /// <summary>
    /// 颜色转换成16进制
    /// </summary>
    /// <param name="color"></param>
    /// <returns></returns>
    private string ColorToHex(Color32 color)
    {
        // Each channel becomes two uppercase hex digits with alpha dropped and no leading '#', so
        // (255, 128, 0) gives "FF8000".
        return color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
    }

}
