using BrivaRix.NorteFen.View;
using BrivaRix.UIFramework;
using System.Collections;
using UnityEngine;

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
    /// 连接中显示片刻，登录后关闭
    /// </summary>
    IEnumerator Connect()
    {
        yield return new WaitForSeconds(0.5f);
        GameViewController.Instance.FBLogin((isSuccess) => {
            GameViewController.Instance.Close(nameof(FaceBookLoadingUI));
        });
    }
}
