using System;
using UnityEngine;

/// <summary>
/// The time-limited offer of one car: its data from the server (cached as "Exclusive3"), the
/// countdown to its end and its pictures.
/// </summary>
public class ExclusiveManager : MonoBehaviour
{
    public static ExclusiveManager ins;

    /// <summary>
    /// Resources folder of the offer pictures, "&lt;carID&gt;_small" and "&lt;carID&gt;_big".
    /// </summary>
    public const string SPRITES_PATH = "Exclusive";

    /// <summary>
    /// The current offer; an empty carID means there is none.
    /// </summary>
    public ExclusiveData data = new ExclusiveData { carID = string.Empty };

    private ExclusiveData _timerData;
    private DateTime _endTimeUtc;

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
    /// Asks the server for the offer. On success it replaces data, is cached as "Exclusive3" and
    /// the callback runs; on an error nothing else happens.
    /// </summary>
    public void GetExclusiveFromDB(Action callbackSucces)
    {
        var request = new PhpRequest<ExclusiveData>(new PhpClient(), "GetExclusive");
        request.Execute();
        request.WhenSuccess += received =>
        {
            if (received == null)
            {
                Debug.Log("GetExclusive answered no offer data");
                return;
            }

            data = received;
            new DataFilesLoader<ExclusiveData>("Exclusive3", true).UpdateData(received);
            InitTimer();
            if (callbackSucces != null)
            {
                callbackSucces();
            }
        };
        request.WhenError += () =>
        {
            Debug.Log("GetExclusive failed, the cached offer is kept");
        };
    }

    /// <summary>
    /// True while there is an offer whose end is still ahead.
    /// </summary>
    public bool IsActiveExclusive()
    {
        return data != null && !string.IsNullOrEmpty(data.carID) && TimeLeft() > TimeSpan.Zero;
    }

    /// <summary>
    /// The time left as "03:15:09", with the days in front when there is at least one
    /// ("2d 03:15:09"); "00:00:00" once the offer has ended.
    /// </summary>
    public string GetDiff()
    {
        var left = TimeLeft();
        var clock = string.Format("{0:D2}:{1:D2}:{2:D2}", left.Hours, left.Minutes, left.Seconds);
        return left.Days > 0 ? string.Format("{0}d {1}", left.Days, clock) : clock;
    }

    /// <summary>
    /// Takes the end of the current offer for the countdown. The end date is server time: a date
    /// without a zone is read as UTC.
    /// </summary>
    public void InitTimer()
    {
        _timerData = data;
        if (data == null)
        {
            _endTimeUtc = DateTime.MinValue;
            return;
        }

        var end = data.endDate;
        _endTimeUtc = end.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(end, DateTimeKind.Utc) : end.ToUniversalTime();
    }

    public Sprite GetExclusiveSmallSprite()
    {
        return LoadSprite("small");
    }

    public Sprite GetExclusiveBigSprite()
    {
        return LoadSprite("big");
    }

    private TimeSpan TimeLeft()
    {
        // The offer may have been replaced since the timer was set.
        if (_timerData != data)
        {
            InitTimer();
        }

        var left = _endTimeUtc - DateTime.UtcNow;
        return left > TimeSpan.Zero ? left : TimeSpan.Zero;
    }

    private Sprite LoadSprite(string size)
    {
        if (data == null || string.IsNullOrEmpty(data.carID))
        {
            return null;
        }
        return Resources.Load<Sprite>(string.Format("{0}/{1}_{2}", SPRITES_PATH, data.carID, size));
    }
}
