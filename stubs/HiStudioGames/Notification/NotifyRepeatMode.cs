// Stands in for the HiStudioGames SDK: how a local notification repeats.
namespace HiStudioGames.Notification
{
    public enum NotifyRepeatMode
    {
        NotRepeat,
    }
}
