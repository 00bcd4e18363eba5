// Stand-in for the Simple Android Notifications plugin's icon enum: the small icon a notification shows (none is named by the game).
namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
    }
}
