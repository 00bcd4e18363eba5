using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The event being set up or played: its location, dance mode, bet, rival and length, the reward
/// rates, and the locations the map lists.
/// </summary>
public class GameEventsManager : MonoBehaviour
{
    public static GameEventsManager ins;

    /// <summary>
    /// Resources path of the location list, a JSON array of LocationData.
    /// </summary>
    public const string LOCATIONS_DATA_PATH = "Data/Locations";

    public GameBalance Gamebalance = new GameBalance();

    /// <summary>
    /// The online rival of a hopping match; null means the rival is a bot. Not serialized, so it
    /// starts null.
    /// </summary>
    [NonSerialized]
    public OpponentHoppingData onlineOpponentData;

    /// <summary>
    /// The bot rival's id (BotCustomParams.id).
    /// </summary>
    public string hoppingOponentID;

    public int CurrentBet;

    /// <summary>
    /// The dance length in seconds, chosen between minPlayTime and maxPlayTime (the track length).
    /// </summary>
    public float curPlayTime;
    public float minPlayTime = 30f;
    public float maxPlayTime;

    /// <summary>
    /// Seconds left in the running dance.
    /// </summary>
    public float timeToEndGame;

    /// <summary>
    /// The length of the last dance when it started.
    /// </summary>
    public float eventPlayTime;

    private BaseGameEvent _selectedEvent = new BaseGameEvent();
    private List<LocationData> _locations = new List<LocationData>();

    /// <summary>
    /// The event being set up; never null.
    /// </summary>
    public BaseGameEvent selectedEvent
    {
        get { return _selectedEvent; }
        set { _selectedEvent = value ?? new BaseGameEvent(); }
    }

    public IEnumerable<LocationData> locationsdata
    {
        get { return _locations; }
    }

    /// <summary>
    /// timeToEndGame as m:ss, e.g. 95 s gives "1:35".
    /// </summary>
    public string TimeToEndGame
    {
        get
        {
            var time = TimeSpan.FromSeconds(Mathf.Max(0f, timeToEndGame));
            return string.Format("{0}:{1:D2}", (int)time.TotalMinutes, time.Seconds);
        }
    }

    private void Awake()
    {
        if (ins == null)
        {
            ins = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        LoadLocations();
    }

    /// <summary>
    /// Starts the selected event as a dance in "EventScene"; GameSceneController sets it up from
    /// selectedEvent.danceControll and selectedEvent.locationData.
    /// </summary>
    public void PlayDance()
    {
        selectedEvent.gametype = GameTypes.DANCING;

        // A track picked without the length slider dances to its end.
        if (curPlayTime <= 0f)
        {
            curPlayTime = MusicManager.ins != null ? MusicManager.ins.PlayedTrackFloatLenght() : 0f;
            if (curPlayTime <= 0f)
            {
                curPlayTime = minPlayTime;
            }
        }

        ManagerLocator.Get<INavigationManager>().To("EventScene")
            .WithParam(NavigationParameters.GAME_TYPE, GameTypes.DANCING)
            .WithParam(NavigationParameters.IS_ONLINE, false)
            .Go();
    }

    /// <summary>
    /// Asks the server for the reward rates. On success they replace Gamebalance, are cached as
    /// "GameBalanceV3" and the callback runs; on an error nothing else happens.
    /// </summary>
    public void FetchGameBalanceFromServer(Action callbackSucces)
    {
        var request = new PhpRequest<GameBalance>(new PhpClient(), "GetGameBalance");
        request.Execute();
        request.WhenSuccess += data =>
        {
            if (data == null)
            {
                Debug.Log("GetGameBalance answered no balance");
                return;
            }

            Gamebalance = data;
            new DataFilesLoader<GameBalance>("GameBalanceV3", true).UpdateData(data);
            if (callbackSucces != null)
            {
                callbackSucces();
            }
        };
        request.WhenError += () =>
        {
            Debug.Log("GetGameBalance failed, the cached balance is kept");
        };
    }

    private void LoadLocations()
    {
        _locations = FindObjectOfType<FileManager>().LoadFromResource<List<LocationData>>(LOCATIONS_DATA_PATH);
    }
}
