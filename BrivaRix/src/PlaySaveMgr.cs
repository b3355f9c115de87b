/// <summary>
/// Holds the play controller of the running game.
/// </summary>
public class PlaySaveMgr : MonoSingleton<PlaySaveMgr>
{
    public PlayController PlayController { get; private set; }

    public void SetPlayController(PlayController playController)
    {
        PlayController = playController;
    }
}
