/*
 * Maps every ISettingsAssistant member to a Get and Set on the settings manager under a key
 * string, with a fallback that a profile without the key reads. Counters change as a read followed
 * by a write, so CreditsManager's first gift of 10 gold stores 60, starting from START_GOLD. List
 * entries are changed by editing the list and setting it again, and the two lists of opened ids go
 * through OpenedList and AddToList.
 */
using System;
using System.Collections.Generic;
using UI;
using System.Linq;

/// <summary>
/// The player's profile kept through the settings manager, each value under its own name. A new
/// player starts with the defaults below.
/// </summary>
public class SettingsAssistant : ISettingsAssistant
{
    /// <summary>
    /// These are used only as read fallbacks; none is stored until a setter runs.
    /// </summary>
    public const int START_MONEY = 20000;
    public const int START_GOLD = 50;
    /// <summary>
    /// Also forms the starting car's GarageID in StartingGarage.
    /// </summary>
    public const string START_CAR_ID = "Starter";

    private readonly ISettingsManager _settings;

    public SettingsAssistant(ISettingsManager settings)
    {
        // Nothing is cached here, so every get calls the settings manager again.
        _settings = settings;
    }

    public int Gold
    {
        get { return _settings.Get("Gold", START_GOLD); }
        set { _settings.Set("Gold", value); }
    }

    public int Money
    {
        // A new profile reads START_MONEY, 20000, so taking 500 then stores 19500.
        get { return _settings.Get("Money", START_MONEY); }
        set { _settings.Set("Money", value); }
    }

    public int Respect
    {
        get { return _settings.Get("Respect", 0); }
        set { _settings.Set("Respect", value); }
    }

    public int Experience
    {
        get { return _settings.Get("Experience", 0); }
        set { _settings.Set("Experience", value); }
    }

    public int CurrentSlectedCarNumber
    {
        // Key strings equal the property names, misspellings included. Changing a string leaves
        // any value saved under the old one unread.
        get { return _settings.Get("CurrentSlectedCarNumber", 0); }
        set { _settings.Set("CurrentSlectedCarNumber", value); }
    }

    public int CamFarDistanse
    {
        get { return _settings.Get("CamFarDistanse", 0); }
        set { _settings.Set("CamFarDistanse", value); }
    }

    public int DanceCount
    {
        // Counters only hold values, and the caller does the increment as a read then a write, so
        // DanceCount++ on a new profile stores 1.
        get { return _settings.Get("DanceCount", 0); }
        set { _settings.Set("DanceCount", value); }
    }

    public int HoppingWinsCount
    {
        get { return _settings.Get("HoppingWinsCount", 0); }
        set { _settings.Set("HoppingWinsCount", value); }
    }

    public int HoppingLoseCount
    {
        get { return _settings.Get("HoppingLoseCount", 0); }
        set { _settings.Set("HoppingLoseCount", value); }
    }

    public int PlayDaysCount
    {
        get { return _settings.Get("PlayDaysCount", 0); }
        set { _settings.Set("PlayDaysCount", value); }
    }

    public int MusicPlayerCategory
    {
        get { return _settings.Get("MusicPlayerCategory", 0); }
        set { _settings.Set("MusicPlayerCategory", value); }
    }

    public int SteerType
    {
        get { return _settings.Get("SteerType", 0); }
        set { _settings.Set("SteerType", value); }
    }

    public int QualityAntialiasing
    {
        get { return _settings.Get("QualityAntialiasing", 0); }
        set { _settings.Set("QualityAntialiasing", value); }
    }

    public int QualityVSync
    {
        get { return _settings.Get("QualityVSync", 0); }
        set { _settings.Set("QualityVSync", value); }
    }

    public int QualityShadows
    {
        get { return _settings.Get("QualityShadows", 0); }
        set { _settings.Set("QualityShadows", value); }
    }

    public int QualityRealtimeReflections
    {
        get { return _settings.Get("QualityRealtimeReflections", 0); }
        set { _settings.Set("QualityRealtimeReflections", value); }
    }

    public int GraphicsQuality
    {
        get { return _settings.Get("GraphicsQuality", 0); }
        set { _settings.Set("GraphicsQuality", value); }
    }

    public float FullDanceTime
    {
        get { return _settings.Get("FullDanceTime", 0f); }
        set { _settings.Set("FullDanceTime", value); }
    }

    public float LastSessionLengh
    {
        get { return _settings.Get("LastSessionLengh", 0f); }
        set { _settings.Set("LastSessionLengh", value); }
    }

    public float TotalTimeInGame
    {
        get { return _settings.Get("TotalTimeInGame", 0f); }
        set { _settings.Set("TotalTimeInGame", value); }
    }

    public bool sfx
    {
        // Sound, hydraulic sound, garage music, sparks and post effects read true until first set,
        // unlike the flags further down, which start false.
        get { return _settings.Get("sfx", true); }
        set { _settings.Set("sfx", value); }
    }

    public bool hydraulicSound
    {
        get { return _settings.Get("hydraulicSound", true); }
        set { _settings.Set("hydraulicSound", value); }
    }

    public bool PlayMusicInGarage
    {
        get { return _settings.Get("PlayMusicInGarage", true); }
        set { _settings.Set("PlayMusicInGarage", value); }
    }

    public bool isEnabledSparks
    {
        get { return _settings.Get("isEnabledSparks", true); }
        set { _settings.Set("isEnabledSparks", value); }
    }

    public bool isEnabledPostEffects
    {
        get { return _settings.Get("isEnabledPostEffects", true); }
        set { _settings.Set("isEnabledPostEffects", value); }
    }

    public bool RateUsShowed
    {
        get { return _settings.Get("RateUsShowed", false); }
        set { _settings.Set("RateUsShowed", value); }
    }

    public bool HasGift25LvlCar
    {
        get { return _settings.Get("HasGift25LvlCar", false); }
        set { _settings.Set("HasGift25LvlCar", value); }
    }

    public bool LowridersPromoShowed
    {
        get { return _settings.Get("LowridersPromoShowed", false); }
        set { _settings.Set("LowridersPromoShowed", value); }
    }

    public bool adsIsActive
    {
        // Ads read as active on a new profile, and isFirstSync reads as true.
        get { return _settings.Get("adsIsActive", true); }
        set { _settings.Set("adsIsActive", value); }
    }

    public bool isAcceptedTerms
    {
        get { return _settings.Get("isAcceptedTerms", false); }
        set { _settings.Set("isAcceptedTerms", value); }
    }

    public bool isFirstSync
    {
        get { return _settings.Get("isFirstSync", true); }
        set { _settings.Set("isFirstSync", value); }
    }

    public string nickname
    {
        // A nickname that was never saved reads string.Empty rather than null.
        get { return _settings.Get("nickname", string.Empty); }
        set { _settings.Set("nickname", value); }
    }

    public string Facebook_ID
    {
        get { return _settings.Get("Facebook_ID", string.Empty); }
        set { _settings.Set("Facebook_ID", value); }
    }

    public DateTime LastLaunchTime
    {
        // DateTime.MinValue and new DateTime(0) are the same instant, so both dates start at the
        // earliest DateTime.
        get { return _settings.Get("LastLaunchTime", DateTime.MinValue); }
        set { _settings.Set("LastLaunchTime", value); }
    }

    public DateTime LastLocalSync
    {
        get { return _settings.Get("LastLocalSync", new DateTime(0)); }
        set { _settings.Set("LastLocalSync", value); }
    }

    public PlayerModel FBPlayerData
    {
        // Reads null until profile data is set.
        get { return _settings.Get<PlayerModel>("FBPlayerData", null); }
        set { _settings.Set("FBPlayerData", value); }
    }

    public LastHoppingData LastHopping
    {
        // A player who never hopped has an empty record, which an online match replays as is.
        get { return _settings.Get("LastHopping", new LastHoppingData()); }
        set { _settings.Set("LastHopping", value); }
    }

    public List<CarData> GarageCars
    {
        // C# evaluates the fallback argument on every read, so StartingGarage builds a fresh
        // one-car list each time, even when garage cars are already stored.
        get { return _settings.Get("GarageCars", StartingGarage()); }
        set { _settings.Set("GarageCars", value); }
    }

    public CarData TuningCopy
    {
        get { return _settings.Get<CarData>("TuningCopy", null); }
        set { _settings.Set("TuningCopy", value); }
    }

    public List<string> UserMusicPatches
    {
        // Like the lists of opened ids, this falls back to a new empty list on each read.
        get { return _settings.Get("UserMusicPatches", new List<string>()); }
        set { _settings.Set("UserMusicPatches", value); }
    }

    public bool IsOpenedCar(string carID)
    {
        // List<string>.Contains compares ordinally, so ids that differ only in case are different
        // ids.
        return OpenedList("OpenedCars").Contains(carID);
    }

    public void SetOpenedCar(string carID)
    {
        AddToList("OpenedCars", carID);
    }

    public bool IsOpenedLocation(string locationID)
    {
        return OpenedList("OpenedLocations").Contains(locationID);
    }

    public void SetOpenedLocation(string locationID)
    {
        AddToList("OpenedLocations", locationID);
    }

    private List<string> OpenedList(string key)
    {
        // A key that is not yet stored reads as a new empty list, so IsOpenedCar and
        // IsOpenedLocation are false for every id on a new profile.
        return _settings.Get(key, new List<string>());
    }

    private void AddToList(string key, string id)
    {
        // A duplicate is dropped and causes no write, so opening "Starter" twice stores it once.
        // The list is written back after Add, so the change is kept whether Get hands out the
        // stored list or a copy.
        var list = OpenedList(key);
        if (!list.Contains(id))
        {
            list.Add(id);
            _settings.Set(key, list);
        }
    }

    private static List<CarData> StartingGarage()
    {
        // One car with START_CAR_ID and a GarageID made from that id and an unchanging Guid, so
        // every new profile gets the same GarageID. Its paint list starts empty, not null.
        return new List<CarData> { new CarData { carID = START_CAR_ID, GarageID = START_CAR_ID + "_" + Guid.Empty, tuning = new CarTuningData { paintParams = new List<CarPaintParam>() } } };
    }
}
