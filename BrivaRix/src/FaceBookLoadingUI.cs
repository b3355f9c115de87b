/*
 * Shows a loading window while the Facebook login runs and closes it when the login callback
 * fires, whether or not the login succeeded.
 */
using BrivaRix.NorteFen.View;
using BrivaRix.UIFramework;
using System.Collections;

/// <summary>
/// 脸书连接界面
/// </summary>
public class FaceBookLoadingUI : UIWindowBase
{
    public override void UIInit()
    {
        StartCoroutine(Connect());
    }

    /// <summary>
    /// 打开后的下一帧登录，登录后关闭
    /// </summary>
    IEnumerator Connect()
    {
        // Login starts on the frame after UIInit, after HiUIManager.Show has finished opening this
        // window.
        yield return null;
        GameViewController.Instance.FBLogin((isSuccess) => {
            GameViewController.Instance.Close(nameof(FaceBookLoadingUI));
        });
    }
}
