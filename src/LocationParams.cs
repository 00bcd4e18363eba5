using UnityEngine;

/// <summary>
/// A location prefab ("Locations/&lt;ID&gt;") and its spawn and camera points.
/// </summary>
public class LocationParams : MonoBehaviour
{
    public string ID;
    public string locationName;
    public Transform locationPosition;
    public Material skybox;
    public Transform hoppingPlayerPosition;
    public Transform hoppingBotPosition;
    public Transform hoppingCameraPosition;
    public Transform repeatorModePlayerPosition;
    public Transform repeatorModeBotPosition;
    public Transform repeatorModeCameraPosition;
    /// <summary>
    /// Its children are the points the dance camera cuts between.
    /// </summary>
    public Transform danceCameraPatch;
    public GameObject hoppingEnvironment;
    public GameObject dancingEnvironment;
}
