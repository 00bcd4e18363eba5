/*
 * A profile popup that lists the player's stats as colored text rows and gives access to cloud
 * saves. OnOpen refreshes the view through UpdateView, which rebuilds the stats, and disables the
 * main camera until OnDialogClose enables it again. Cloud saves need a passing connectivity check
 * and a Facebook login; the login path goes on to the cloud menu from its second callback.
 */
using System;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public class UserProfileDialog : BasePopUpDialog
{
    public Color32 whiteColor;
    public Color32 blueColor;
    public Text statsTextPrefab;
    public Transform statsContent;
    public Text userId;
    public Text accesToken;
    public GameObject cloudSaveButton;
    public void LoadStats()
    {
        // The token and id lines are filled only while a Facebook access token exists; otherwise
        // they are cleared.
        if (AccessToken.CurrentAccessToken != null)
        {
            accesToken.text = string.Format("AccesToken: {0}", AccessToken.CurrentAccessToken.TokenString);
            userId.text = string.Format("Platform user ID: {0}", AssistantLocator.Get<ISettingsAssistant>().nickname);
        }
        else
        {
            accesToken.text = string.Empty;
            userId.text = string.Empty;
        }
        statsContent.Clear();
        // TotalTimeInGame is read as seconds, so 93784 seconds shows as 1 Day(s) - 02:03.
        TimeSpan time = TimeSpan.FromSeconds(als.TotalTimeInGame);
        SpawnText(string.Format("Total Play Time : {0} Day(s) - {1:00}:{2:00}", time.Days , time.Hours,time.Minutes ), blueColor);
        SpawnText(string.Format("Respect: {0}", als.Respect));
        SpawnText(string.Format("Hopping lose count: {0}", als.HoppingLoseCount));
        SpawnText(string.Format("Hopping wins count: {0}", als.HoppingWinsCount));
        SpawnText(string.Format("Dance count: {0}", als.DanceCount));
    }


    public void ShowCloudSaveMenu()
    {
        // The loading view stays up until the download callback closes it, whether or not the
        // download succeeded. Temporary save data is written in both cases, before the cloud
        // dialog opens on success.
        _dialogManager.Open<LoadingView>(false, () => { });
        SyncManager.ins.DownloadCloudUserData(delegate(bool succes)
        {
            SyncManager.ins.TemporaySaveData();
            if (succes)
            {
                _dialogManager.Open<CloudDataDialog>(); 
            }
            _dialogManager.Close<LoadingView>();
            
        });
    }

    public void OpenCloudSavesMenu()
    {
        if (NoInternetConnection.CheckInternetStatusWithShowDialog())
        {
            if (FB.IsInitialized && FB.IsLoggedIn)
            {
                ShowCloudSaveMenu();
            }
            else
            {
                SocialManager.ins.FacebookLogin(() => { }, () =>
                {
                    ShowCloudSaveMenu();
                });
            }
        }
    }
    
    public void SpawnText(string value)
    {
        SpawnText(value, whiteColor);
    }

    string ColorToHex(Color32 color)
    {
        // Builds the RRGGBB hex of the color for a rich text color tag, dropping alpha; for
        // example, (255, 128, 0) becomes FF8000.
        string hex = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
        return hex;
    }


    public void SpawnText(string value, Color32 textColor)
    {
        Text spawnedItem = Instantiate(statsTextPrefab);
        spawnedItem.transform.SetParent(statsContent);
        spawnedItem.transform.localScale = Vector3.one;
        // The value is wrapped in a rich text color tag, with a space before it.
        spawnedItem.text = string.Format("<color=#{0}> {1}</color>", ColorToHex(textColor), value) ;
    }


    #region Overrided METHODS

    public override void UpdateView()
    {
        LoadStats();
        base.UpdateView();
    }

    #endregion

    public void ShowAchievements()
    {
    }

    public void ShowLeaderboard()
    {
    }

    protected override void OnOpen(params object[] param)
    {
        UpdateView();
        MainCameraController.ins.DisableCamera(this);
        base.OnOpen(param);
    }

    public override void OnDialogClose()
    {
        MainCameraController.ins.EnableCamera(this);
    }
}
