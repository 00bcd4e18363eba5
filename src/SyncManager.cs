using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The cloud save of a signed-in player: uploads the profile, downloads the last upload and
/// restores it on request.
/// </summary>
public class SyncManager : MonoBehaviour
{
    public static SyncManager ins;

    /// <summary>
    /// What the last successful download brought (or the last upload sent).
    /// </summary>
    public CloudUserData simpleUserDataCloud = new CloudUserData();

    /// <summary>
    /// True while simpleUserDataCloud holds the account's cloud save: set by a successful download
    /// or upload, cleared by a download that finds none or fails.
    /// </summary>
    private bool _hasCloudData;

    private void Awake()
    {
        if (ins == null)
        {
            ins = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Called after purchases and matches: when the player is signed in, uploads the profile and
    /// sends the last hopping record. Until this account's cloud save has been matched with this
    /// device (isFirstSync), an existing cloud save is taken instead of being overwritten, and
    /// this profile is uploaded only when the server says the account has none yet.
    /// </summary>
    public void Autosync()
    {
        var settings = AssistantLocator.Get<ISettingsAssistant>();
        if (string.IsNullOrEmpty(settings.Facebook_ID))
        {
            return;
        }

        if (settings.isFirstSync)
        {
            DownloadCloudUserData(answered =>
            {
                if (_hasCloudData)
                {
                    TemporaySaveData();
                }
                else if (answered)
                {
                    UploadAfterAutosync();
                }
            });
        }
        else
        {
            UploadAfterAutosync();
        }

        if (PlatformManager.ins != null)
        {
            PlatformManager.ins.SyncLastHopping();
        }
    }

    /// <summary>
    /// Sends the profile as the cloud save. On success LastLocalSync is stamped and the callback
    /// gets true; on an error, false.
    /// </summary>
    public void UploadCloudUserData(Action<bool> callback)
    {
        var save = CollectLocalData();
        var request = new PhpRequest<string>(new PhpClient(), "UserData/Upload").WithTokenAndNickname();
        request.AddBytesData(new NewtonSoftSerializer().Serialize(save));
        request.Execute();
        request.WhenSuccess += answer =>
        {
            AssistantLocator.Get<ISettingsAssistant>().LastLocalSync = save.lastSync;
            // The cloud now holds what was sent.
            simpleUserDataCloud = save;
            _hasCloudData = true;
            if (callback != null)
            {
                callback(true);
            }
        };
        request.WhenError += () =>
        {
            if (callback != null)
            {
                callback(false);
            }
        };
    }

    /// <summary>
    /// Fetches the cloud save into simpleUserDataCloud. When the server answers 404, the account has
    /// no save yet: simpleUserDataCloud is emptied and the callback gets true, with nothing to
    /// restore. The callback gets false when the request fails or the answer is empty;
    /// simpleUserDataCloud then keeps what it had, but is not restored.
    /// </summary>
    public void DownloadCloudUserData(Action<bool> callback)
    {
        var request = new PhpRequest<CloudUserData>(new PhpClient(), "UserData/Download").WithTokenAndNickname();
        request.Execute();
        request.WhenSuccess += data =>
        {
            if (data == null)
            {
                _hasCloudData = false;
                if (callback != null)
                {
                    callback(false);
                }
                return;
            }

            if (data.GarageCars == null)
            {
                data.GarageCars = new List<CarData>();
            }
            if (string.IsNullOrEmpty(data.gameVersion))
            {
                data.gameVersion = "0.0";
            }
            simpleUserDataCloud = data;
            _hasCloudData = true;
            if (callback != null)
            {
                callback(true);
            }
        };
        request.WhenError += () =>
        {
            // What was kept is no longer known to be this account's current save.
            _hasCloudData = false;
            if (request.statusCode == 404)
            {
                simpleUserDataCloud = new CloudUserData { gameVersion = "0.0" };
            }
            if (callback != null)
            {
                callback(request.statusCode == 404);
            }
        };
    }

    /// <summary>
    /// Called after a download: the downloaded save stays aside in simpleUserDataCloud until the
    /// player chooses in CloudDataDialog, except on the first sync with this account
    /// (isFirstSync, set at sign-in), when the account's save is restored at once, unless, as
    /// CloudDataDialog.TryDownload refuses it, it comes from a newer game version.
    /// </summary>
    public void TemporaySaveData()
    {
        if (!_hasCloudData || new Version(simpleUserDataCloud.gameVersion) > new Version(Application.version))
        {
            return;
        }

        var settings = AssistantLocator.Get<ISettingsAssistant>();
        if (settings.isFirstSync)
        {
            settings.isFirstSync = false;
            SaveDownloadedData();
        }
    }

    /// <summary>
    /// Restores the downloaded save into the profile, stamps LastLocalSync and redraws the UI.
    /// </summary>
    public void SaveDownloadedData()
    {
        if (!_hasCloudData)
        {
            Debug.Log("No cloud save to restore");
            return;
        }

        var cloud = simpleUserDataCloud;
        var settings = AssistantLocator.Get<ISettingsAssistant>();

        settings.Experience = cloud.experience;
        settings.Respect = cloud.respect;
        settings.Money = cloud.money;
        settings.Gold = cloud.gold;
        settings.DanceCount = cloud.danceCount;
        settings.HoppingWinsCount = cloud.hoppingWinsCount;
        settings.HoppingLoseCount = cloud.hoppingLoseCount;
        settings.PlayDaysCount = cloud.playDaysCount;
        settings.FullDanceTime = cloud.fullDanceTime;
        settings.TotalTimeInGame = cloud.totalTimeInGame;

        if (cloud.GarageCars != null)
        {
            settings.GarageCars = cloud.GarageCars;
            var count = cloud.GarageCars.Count;
            if (settings.CurrentSlectedCarNumber >= count)
            {
                settings.CurrentSlectedCarNumber = count > 0 ? count - 1 : 0;
            }
        }

        if (cloud.openedCars != null)
        {
            foreach (var carID in cloud.openedCars)
            {
                settings.SetOpenedCar(carID);
            }
        }
        if (cloud.openedLocations != null)
        {
            foreach (var locationID in cloud.openedLocations)
            {
                settings.SetOpenedLocation(locationID);
            }
        }

        settings.LastLocalSync = DateTime.Now;

        if (UIManager.ins != null)
        {
            UIManager.ins.Changed();
        }
    }

    private void UploadAfterAutosync()
    {
        UploadCloudUserData(succes =>
        {
            if (succes)
            {
                // This device's profile is now the account's cloud save.
                AssistantLocator.Get<ISettingsAssistant>().isFirstSync = false;
            }
        });
    }

    /// <summary>
    /// The profile as a cloud save, stamped now.
    /// </summary>
    private CloudUserData CollectLocalData()
    {
        var settings = AssistantLocator.Get<ISettingsAssistant>();
        var garageCars = settings.GarageCars ?? new List<CarData>();

        var save = new CloudUserData
        {
            experience = settings.Experience,
            respect = settings.Respect,
            money = settings.Money,
            gold = settings.Gold,
            carsCount = garageCars.Count,
            lastSync = DateTime.Now,
            gameVersion = Application.version,
            GarageCars = garageCars,
            danceCount = settings.DanceCount,
            hoppingWinsCount = settings.HoppingWinsCount,
            hoppingLoseCount = settings.HoppingLoseCount,
            playDaysCount = settings.PlayDaysCount,
            fullDanceTime = settings.FullDanceTime,
            totalTimeInGame = settings.TotalTimeInGame,
        };

        if (CarManager.ins != null && CarManager.ins.shopCars != null)
        {
            save.openedCars = CarManager.ins.shopCars
                .Where(car => car != null && !string.IsNullOrEmpty(car.carID) && settings.IsOpenedCar(car.carID))
                .Select(car => car.carID).Distinct().ToList();
        }
        if (GameEventsManager.ins != null)
        {
            save.openedLocations = GameEventsManager.ins.locationsdata
                .Where(location => !string.IsNullOrEmpty(location.locationID) && settings.IsOpenedLocation(location.locationID))
                .Select(location => location.locationID).ToList();
        }
        return save;
    }
}
