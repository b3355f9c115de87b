using UnityEngine;

/// <summary>
/// Holds the play controller and saves its progress when the app is paused or quit.
/// </summary>
public class PlaySaveMgr : MonoSingleton<PlaySaveMgr>
{
    public PlayController PlayController { get; private set; }

    public void SetPlayController(PlayController playController)
    {
        PlayController = playController;
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause && PlayController != null)
        {
            PlayController.Save();
        }
    }

    private void OnApplicationQuit()
    {
        if (PlayController != null)
        {
            PlayController.Save();
        }
    }
}
