/*
 * Declares the player state the game keeps: balances and counters, times, option flags, identity
 * strings, dates, the Facebook player data, the last hopping record and the garage, along with
 * lists of the ids of opened cars and locations. CreditsManager changes Gold, Money and Respect
 * only through these setters, as a read followed by a write.
 */
using System;
using System.Collections.Generic;
using UI;

/// <summary>
/// The player's profile and options, kept between sessions.
/// </summary>
public interface ISettingsAssistant
{
    int Gold { get; set; }
    int Money { get; set; }
    int Respect { get; set; }
    int Experience { get; set; }
    int CurrentSlectedCarNumber { get; set; }
    int CamFarDistanse { get; set; }
    int DanceCount { get; set; }
    int HoppingWinsCount { get; set; }
    int HoppingLoseCount { get; set; }
    int PlayDaysCount { get; set; }
    int MusicPlayerCategory { get; set; }
    int SteerType { get; set; }
    int QualityAntialiasing { get; set; }
    int QualityVSync { get; set; }
    int QualityShadows { get; set; }
    int QualityRealtimeReflections { get; set; }
    int GraphicsQuality { get; set; }

    float FullDanceTime { get; set; }
    float LastSessionLengh { get; set; }
    float TotalTimeInGame { get; set; }

    bool sfx { get; set; }
    bool hydraulicSound { get; set; }
    bool PlayMusicInGarage { get; set; }
    bool isEnabledSparks { get; set; }
    bool isEnabledPostEffects { get; set; }
    bool RateUsShowed { get; set; }
    bool HasGift25LvlCar { get; set; }
    bool LowridersPromoShowed { get; set; }
    bool adsIsActive { get; set; }
    bool isAcceptedTerms { get; set; }
    bool isFirstSync { get; set; }

    string nickname { get; set; }
    string Facebook_ID { get; set; }

    /// <summary>
    /// In SettingsAssistant, both dates read as the earliest DateTime until they are first set.
    /// </summary>
    DateTime LastLaunchTime { get; set; }
    DateTime LastLocalSync { get; set; }

    PlayerModel FBPlayerData { get; set; }
    LastHoppingData LastHopping { get; set; }
    List<CarData> GarageCars { get; set; }
    /// <summary>
    /// Each read gives a new copy of what was last set.
    /// </summary>
    CarData TuningCopy { get; set; }
    List<string> UserMusicPatches { get; set; }

    /// <summary>
    /// Opened cars and locations are id collections behind pairs of methods rather than properties:
    /// the Set method adds an id and the Is method tests whether it is there.
    /// </summary>
    bool IsOpenedCar(string carID);
    void SetOpenedCar(string carID);
    bool IsOpenedLocation(string locationID);
    void SetOpenedLocation(string locationID);
}
