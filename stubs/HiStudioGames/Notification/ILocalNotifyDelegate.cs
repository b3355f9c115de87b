// Stands in for the HiStudioGames SDK: the game's side of local notifications.
namespace HiStudioGames.Notification
{
    public interface ILocalNotifyDelegate
    {
        int LocalNotifyEnabled { get; }
        void AddAllNotifications();
    }
}
