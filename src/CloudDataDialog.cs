/*
 * Shows the player's local progress next to the cloud copy and lets them upload or download it.
 * Start refreshes both panels and the last-sync label once a second, and OnOpen refreshes them
 * once right away. Upload and download both follow the same path: an internet check, a
 * confirmation dialog, the SyncManager call, and then a result message. On success the first-sync
 * flag is cleared and the dialog closes. Download first compares the cloud game version with the
 * running one and stops if the cloud copy is newer. Closing the dialog in the Garage scene brings
 * the garage car back.
 */
using __FentaLix__;
using Lean.Localization;
using System;
using TimeAgo;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Dialog for synchronizing game data with the cloud.
/// </summary>
public class CloudDataDialog : BasePopUpDialog
{
    public CloudManagerView localData;
    public CloudManagerView cloudData;
    public Text lastSync;
    public GameObject backButton;

    private void Start()
    {
        // The method is looked up by its string name, so renaming LoadDataToInterface breaks the
        // repeat without any compile error. The first call comes after 1 second and then one comes
        // every second.
        InvokeRepeating("LoadDataToInterface", 1, 1);
    }

    protected override void OnOpen(params object[] param)
    {
        // Works with OnDialogClose, which spawns the next garage car only when the active scene is
        // "Garage".
        CarManager.ins.DestroyLastSpawnedCars();//Need to prevent bug when use open this dialog not from Garage
        LoadDataToInterface();
        base.OnOpen(param);
    }

    public override void OnDialogClose()
    {
        if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Garage")
        {
            CarManager.ins.NextCarGarage();//Need to prevent bug when use open this dialog not from Garage
            UIManager.ins.Changed();
        }
        
        base.OnDialogClose();
    }

    public void LoadDataToInterface()
    {
        UpdateCloudInterface();
        UpdateLocalInterface();

        var sett = AssistantLocator.Get<ISettingsAssistant>();

        // A never-set DateTime has 0 ticks, so this shows "Not Synchronized" instead of a relative
        // time.
        if (sett.LastLocalSync.Ticks <= 0)
        {
            lastSync.text = string.Format("LAST SYNC: {0}", "Not Synchronized");
        }
        else
        {
            var date = AssistantLocator.Get<ISettingsAssistant>().LastLocalSync;
            lastSync.text = string.Format("LAST SYNC: {0}", date.TimeAgo());
        }
    }

    public void UpdateCloudInterface()
    {
        // Every value comes from SyncManager's cached cloud record, and the level is worked out
        // from its experience. Money and gold are shown as digits in groups of three with spaces
        // between them, and zero still prints one digit. The last-sync slot uses the "MM/dd/yy
        // H:mm:ss" pattern.
        cloudData.UpdateView(GameManager.ins.GetCurrentLevelByExp(SyncManager.ins.simpleUserDataCloud.experience)
            .ToString(),
            SyncManager.ins.simpleUserDataCloud.respect.ToString(),
            SyncManager.ins.simpleUserDataCloud.money.ToString("### ### ### ##0"),
            SyncManager.ins.simpleUserDataCloud.gold.ToString("### ### ### ##0"),
            SyncManager.ins.simpleUserDataCloud.carsCount.ToString(),
            string.Format("{0:MM/dd/yy H:mm:ss}", SyncManager.ins.simpleUserDataCloud.lastSync)
        );
    }

    public void UpdateLocalInterface()
    {
        // Local values come from the current level, als, and the count of CarManager's garage
        // cars. The last-sync slot is left empty here, because the label shows the sync time
        // instead.
        localData.UpdateView(GameManager.ins.GetCurrentLevel().ToString(),
            als.Respect.ToString(),
            als.Money.ToString("### ### ### ##0"),
            als.Gold.ToString("### ### ### ##0"),
            CarManager.ins.GarageCars.Count.ToString(),
            String.Empty);
    }

    public void TryUpload()
    {
        // Upload runs only if the player confirms, because the action is handed to the
        // confirmation dialog.
        Action yesAction = () => { Upload(); };
        // When this check returns false, no confirmation dialog opens.
        if (NoInternetConnection.CheckInternetStatusWithShowDialog(true))
            _dialogManager.Open<AreYouSureDialog>(false, null, LeanLocalization.GetTranslationText("upload_data_to_cloud"), yesAction);
    }

    public void Upload()
    {
        // The result arrives in a callback, so the panels update only after SyncManager reports
        // back.
        SyncManager.ins.UploadCloudUserData((bool succes) =>
        {
            if (succes)
            {
                AssistantLocator.Get<ISettingsAssistant>().isFirstSync = false;
                LoadDataToInterface();
                _dialogManager.Open<MessageDialog>(false, null, LeanLocalization.GetTranslationText("upload_data_succes"));
                Close();
            }
            else
            {
                // On failure the dialog stays open, so the player can retry.
                _dialogManager.Open<MessageDialog>(false, null, LeanLocalization.GetTranslationText("upload_data_fail"));
            }

        });
    }

    public void TryDownload()
    {
        Debug.Log("(SyncManager.ins.simpleUserDataCloud : " + SyncManager.ins.simpleUserDataCloud);
        // The System.Version constructor throws if the cloud string is not a version such as
        // "1.2.3", and then the download is never offered.
        var serverGameVersion = new Version(SyncManager.ins.simpleUserDataCloud.gameVersion);
        var currentGameVersion = new Version(Application.version);

        // Unset parts count as lower. For example, a cloud "1.2" compared with an app "1.2.0"
        // gives a negative result, so the download continues. A cloud "1.3" against "1.2" gives a
        // positive result and blocks it.
        int result = serverGameVersion.CompareTo(currentGameVersion);
        if (result > 0)
        {
            // This message is a fixed English string and is not taken from the localization
            // tables.
            ManagerLocator.Get<IDialogManager>().Open<MessageDialog>(false, null, " Game version on the device is outdated, please update the game!");
            Debug.Log("Версия сервера выше чем версия вашей игры, нужно обновиться ");
        }
        else if (result < 0)
        {
            Debug.Log("Версия игры выше чем версия в облаке ");
            // Both an older and an equal cloud version go on to the same confirmation step.
            DownloadAndCheckVersion();
        }
        else
        {
            DownloadAndCheckVersion();
            Debug.Log("Версия такая же ");
        }
    }

    public void DownloadAndCheckVersion()
    {
        Action yesAction = () => { Download(); };

        // Same gate as the upload: no internet means no confirmation dialog.
        if (NoInternetConnection.CheckInternetStatusWithShowDialog(true))
            _dialogManager.Open<AreYouSureDialog>(false, null, LeanLocalization.GetTranslationText("download_data_from_cloud"), yesAction);
    }

    public void Download()
    {
        SyncManager.ins.DownloadCloudUserData((bool succes) =>
        {
            if (succes)
            {
                // Order on success: refresh the panels, clear the first-sync flag, then have
                // SyncManager save the downloaded data before the message and close.
                LoadDataToInterface();
                AssistantLocator.Get<ISettingsAssistant>().isFirstSync = false;
                SyncManager.ins.SaveDownloadedData();
                _dialogManager.Open<MessageDialog>(false, null, LeanLocalization.GetTranslationText("download_data_succes"));
                Close();
            }
            else
            {
                _dialogManager.Open<MessageDialog>(false, null, LeanLocalization.GetTranslationText("download_data_fail"));
            }
        });
    }


}
