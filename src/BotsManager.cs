using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The bot rivals of hopping and repeat-the-moves events: their names, avatars and cars. The cars
/// are spawned by CarManager.
/// </summary>
public class BotsManager : MonoBehaviour
{
    public static BotsManager ins;

    /// <summary>
    /// Resources path of the bot list, a JSON array of BotCustomParams.
    /// </summary>
    public const string BOTS_DATA_PATH = "Data/Bots";

    /// <summary>
    /// Resources folder of the avatars, one sprite named after each bot id.
    /// </summary>
    public const string AVATARS_PATH = "BotAvatars";

    private List<BotCustomParams> _bots = new List<BotCustomParams>();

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

        LoadBots();
    }

    /// <summary>
    /// Any bot of the list; null when the list is empty.
    /// </summary>
    public BotCustomParams GetRandomBotInfo()
    {
        if (_bots.Count == 0)
        {
            return null;
        }
        return _bots[Random.Range(0, _bots.Count)];
    }

    /// <summary>
    /// The bot with this id, or null.
    /// </summary>
    public BotCustomParams GetBotInfo(string id)
    {
        return _bots.FirstOrDefault(bot => bot.id == id);
    }

    /// <summary>
    /// The avatar at Resources "BotAvatars/&lt;id&gt;", or null.
    /// </summary>
    public Sprite GetBotAvatar(string id)
    {
        if (string.IsNullOrEmpty(id))
        {
            return null;
        }
        return Resources.Load<Sprite>(string.Format("{0}/{1}", AVATARS_PATH, id));
    }

    /// <summary>
    /// Spawns the car of the bot with this id as the rival (CarManager.lastSpawnedBot).
    /// </summary>
    public GameObject InstantiateBot(string id, Vector3 position, Quaternion rotation)
    {
        var bot = GetBotInfo(id);
        if (bot == null || bot.carData == null)
        {
            Debug.LogWarning("No bot with id " + id);
            return null;
        }
        return CarManager.ins.SpawnBot(bot.carData, position, rotation);
    }

    /// <summary>
    /// Spawns an online opponent's garage car as the rival.
    /// </summary>
    public GameObject InstantiateOnlineOpponent(CarData carData, Vector3 position, Quaternion rotation)
    {
        if (carData == null)
        {
            Debug.LogWarning("The online opponent has no car");
            return null;
        }
        // A car saved without tuning is spawned stock.
        if (carData.tuning == null)
        {
            carData.tuning = new CarTuningData { paintParams = new List<CarPaintParam>() };
        }
        return CarManager.ins.SpawnOpponent(carData, position, rotation);
    }

    private void LoadBots()
    {
        _bots = FindObjectOfType<FileManager>().LoadFromResource<List<BotCustomParams>>(BOTS_DATA_PATH);
    }
}
