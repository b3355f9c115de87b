using UnityEngine;

/// <summary>
/// 音效管理
/// </summary>
public class AudioManager : MonoSingleton<AudioManager>
{
    /// <summary>
    /// 播放音效
    /// </summary>
    public void PlayAudio(string clipName)
    {
        Debug.Log("PlayAudio:" + clipName);
    }
}
