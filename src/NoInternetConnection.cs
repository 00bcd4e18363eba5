using UnityEngine;

public static class NoInternetConnection
{
    /// <summary>
    /// True when the device is online; otherwise tells the player and gives false.
    /// </summary>
    public static bool CheckInternetStatusWithShowDialog(bool flag = false)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            ManagerLocator.Get<IDialogManager>().Open<NoInternetConnectionDialog>();
            return false;
        }
        return true;
    }
}
