/*
 * Shows a privacy prompt with two buttons. One opens the detail prefab under the object named
 * "Canvas" and removes the prompt. The other removes the prompt, loads "MainScene" asynchronously
 * and records agreement.
 */
using UnityEngine;
using HiStudioGames.App;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
//隐私弹窗
public class PrivacyUI : MonoBehaviour
{
    //点击查看服务条款和隐私协议
    [SerializeField]
    private Button Btn_Terms;

    //点击独立弹窗按钮
    [SerializeField]
    private Button Btn_Ok;

    // Start is called before the first frame update
    void Start()
    {
        Btn_Terms.onClick.AddListener(() =>
        {
            //引入UIPrivacyDetail画布
            GameObject prefab_UIPrivacyDetail = Resources.Load<GameObject>($"UIPrefabs/GameLoad/UIPricayDetail");
            GameObject.Instantiate(prefab_UIPrivacyDetail, GameObject.Find("Canvas").transform);
            AudioManager.Instance.PlayAudio("s_click");
            Destroy(this.gameObject);
        });

        Btn_Ok.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayAudio("s_click");
            // Destroy takes effect only at the end of the frame, so the scene load and the privacy
            // state call below still run.
            Destroy(this.gameObject);
            SceneManager.LoadSceneAsync("MainScene");
            AppService.SetPrivacyState(PrivacyState.Agree);
        });
    }
}
