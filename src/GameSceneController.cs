/*
 * Sets up a gameplay scene from navigation parameters and the selected event, then holds the
 * dancing car in place during physics steps. Start reads the game type and online flag and
 * branches. Free ride spawns at an entry in the inspector's locations. Dancing and hopping instead
 * instantiate a location prefab through SpawnLocation and then place the player car, the opponent,
 * the camera and a dialog. The single instance is exposed through the static ins field, and
 * currentLocation and carRigidbody are the state that later calls depend on.
 */
using System.Linq;
using UnityEngine;

public class GameSceneController : MonoBehaviour
{
    public LocationParams[] locations;
    public GameTypes gameType;
    /// <summary>
    /// Awake keeps the first instance; any later one destroys its whole GameObject, not just this
    /// component.
    /// </summary>
    public static GameSceneController ins;
    public LocationParams currentLocation;
    public bool isOnline;
    public Camera gameplayUICamera;

    /// <summary>
    /// ID of the locations entry where free ride spawns the car; it must match one entry's ID.
    /// </summary>
    public string startedLocation = "1";

    public Rigidbody carRigidbody;
    /// <summary>
    /// Compared with a squared distance from the origin, so 0.4 allows a radius of about 0.63
    /// units.
    /// </summary>
    public float borderMagnitude = 0.4f;
    /// <summary>
    /// Per-axis velocity multiplier applied every physics step: x and z lose 5% per step, while y
    /// is left unchanged.
    /// </summary>
    public Vector3 carDanceBodyDrag = new Vector3(.95f, 1, .95f) ;
    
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

    void Start()
    {
        // Both parameters are read before branching, because isOnline is also used by
        // HoppingRoundRespawn and passed to the hopping dialog.
        gameType = ManagerLocator.Get<INavigationManager>().GetParam<GameTypes>("GAME_TYPE");
        isOnline = ManagerLocator.Get<INavigationManager>().GetParam<bool>("IS_ONLINE");
        
        if(gameType == GameTypes.FREE_RIDE)
        {
            CarManager.ins.SpawnCurrentCarOnLocation(FindLocationPos(startedLocation).position, Quaternion.identity);
            MainCameraManager.ins.CameraTarget = CarManager.ins.lastSpawnedCar.transform;
            MainCameraManager.ins.EnableOrbitCam();
            
            ManagerLocator.Get<IDialogManager>().CloseAllDialogs();
            ManagerLocator.Get<IDialogManager>().Open<GameplayControlDialog>(false);
        }
        if (gameType == GameTypes.DANCING)
        {
            Debug.Log("DANCING EVENT STARTED " + GameEventsManager.ins.selectedEvent.danceControll);
            // SHOW and CLASSIC share one setup; a danceControll other than SHOW, CLASSIC or
            // RENEWAL sets nothing up here.
            if (GameEventsManager.ins.selectedEvent.danceControll == DanceControl.SHOW || GameEventsManager.ins.selectedEvent.danceControll == DanceControl.CLASSIC)
            {
                SetupShowDance();
            }
            if (GameEventsManager.ins.selectedEvent.danceControll == DanceControl.RENEWAL)
            {
                SetupRepeatorDance();
            }
        }
        if (gameType == GameTypes.HOPPING)
        {
            var selectedEvent = GameEventsManager.ins.selectedEvent;
            // currentLocation must be assigned before HoppingRoundRespawn runs, since it reads
            // this location's hopping spawn points.
            currentLocation = SpawnLocation(selectedEvent);
            
            ManagerLocator.Get<IDialogManager>().CloseAllDialogs();
            ManagerLocator.Get<IDialogManager>().Open<GameplayHoppingDialog>(false, null, isOnline);
            HoppingRoundRespawn();
            MainCameraManager.ins.EnableStaticCamera(currentLocation.hoppingCameraPosition);
            currentLocation.hoppingEnvironment.gameObject.SetActive(true);
            currentLocation.dancingEnvironment.gameObject.SetActive(true);
        }
    }

    public void SetupShowDance()
    {
        var selectedEvent = GameEventsManager.ins.selectedEvent;
        var spawned = SpawnLocation(selectedEvent);
        // The car is placed at the origin with its engine off, which is the point FixedUpdate
        // keeps it near.
        CarManager.ins.SpawnCurrentCarOnLocation(Vector3.zero, Quaternion.identity);
        CarManager.ins.lastSpawnedCar.GetComponent<BaseCarController>().ActiveCarEngine(false);
        // Caching the rigidbody is what turns on the damping and clamping in FixedUpdate; in this
        // class only this method assigns it.
        carRigidbody = CarManager.ins.lastSpawnedCar.GetComponent<Rigidbody>();
        MainCameraManager.ins.EnableDanceMode(spawned);
        spawned.hoppingEnvironment.gameObject.SetActive(false);
        spawned.dancingEnvironment.gameObject.SetActive(true);
        
        ManagerLocator.Get<IDialogManager>().CloseAllDialogs();
        ManagerLocator.Get<IDialogManager>().Open<GameplayDanceDialog>(false);
    }
    
    public void SetupRepeatorDance()
    {
        var selectedEvent = GameEventsManager.ins.selectedEvent;
        var spawned = SpawnLocation(selectedEvent);
        CarManager.ins.DestroyLastSpawnedCars();
        CarManager.ins.SpawnCurrentCarOnLocation(spawned.repeatorModePlayerPosition.position, spawned.repeatorModePlayerPosition.rotation);
        // The opponent is a random bot, chosen again on each call.
        BotsManager.ins.InstantiateBot(BotsManager.ins.GetRandomBotInfo().id , spawned.repeatorModeBotPosition.position, spawned.repeatorModeBotPosition.rotation);
        MainCameraManager.ins.EnableStaticCamera(spawned.repeatorModeCameraPosition);
        spawned.hoppingEnvironment.gameObject.SetActive(false);
        spawned.dancingEnvironment.gameObject.SetActive(true);
       
        ManagerLocator.Get<IDialogManager>().CloseAllDialogs();
        ManagerLocator.Get<IDialogManager>().Open<GameplayRepeatorDialog>(false);
    }

    internal Camera GetDanceUICamera()
    {
        return gameplayUICamera;
    }

    public void FixedUpdate()
    {
        // Example: a car at (0.5, 0, 0.5) gives a squared distance of 0.5, which is above 0.4, so
        // it is snapped back to the origin and its velocity is zeroed.
        if(gameType == GameTypes.DANCING && carRigidbody != null)
        {
            carRigidbody.velocity = new Vector3(carRigidbody.velocity.x * carDanceBodyDrag.x, carRigidbody.velocity.y * carDanceBodyDrag.y, carRigidbody.velocity.z * carDanceBodyDrag.z);
            
            float magnitude = Vector3.SqrMagnitude(Vector3.zero - CarManager.ins.lastSpawnedCar.transform.position);
            if(magnitude > borderMagnitude)
            {
                CarManager.ins.lastSpawnedCar.transform.position = Vector3.zero;
                carRigidbody.velocity = Vector3.zero;
            }
        }
        
    }

    public void HoppingRoundRespawn()
    {
        // Each call clears the last spawned cars and then re-places the player and the opponent at
        // currentLocation's hopping markers.
        CarManager.ins.DestroyLastSpawnedCars();
        CarManager.ins.SpawnCurrentCarOnLocation(currentLocation.hoppingPlayerPosition.position , currentLocation.hoppingPlayerPosition.rotation);
        if(isOnline)
        {
            var carData = GameEventsManager.ins.onlineOpponentData.GarageCarData;
            BotsManager.ins.InstantiateOnlineOpponent(carData, currentLocation.hoppingBotPosition.position, currentLocation.hoppingBotPosition.rotation);
            
        }
        else
        {
            BotsManager.ins.InstantiateBot(GameEventsManager.ins.hoppingOponentID , currentLocation.hoppingBotPosition.position , currentLocation.hoppingBotPosition.rotation);
        }
        
    }

    public LocationParams SpawnLocation(BaseGameEvent gameEvent)
    {
        Debug.Log("Load location :" + gameEvent.locationData.locationID);
        // A locationID of "3" loads Resources/Locations/3; that prefab must exist and carry a
        // LocationParams component.
        var locationPrefab = Resources.Load(string.Format("Locations/{0}", gameEvent.locationData.locationID)) as GameObject;
        var spawned = Instantiate(locationPrefab, Vector3.zero, Quaternion.identity);
        var locationParams = spawned.GetComponent<LocationParams>();
        Debug.Log("location  loaded" + locationParams.name);
        locationParams.transform.position = Vector3.zero;
        // The scene's skybox is switched to the one the loaded location provides.
        RenderSettings.skybox = locationParams.skybox;
        return locationParams;
    }

    public Transform FindLocationPos(string locationId)
    {
        // The id must match an entry, because FirstOrDefault returns null on no match and reading
        // locationPosition then throws.
        return locations.FirstOrDefault((LocationParams f) => f.ID.Equals(locationId)).locationPosition;
    }

    public LocationParams GetLocationData(string id)
    {
        // Returns null when no entry's ID matches.
        return locations.FirstOrDefault((LocationParams f) => f.ID.Equals(id));
    }
}
