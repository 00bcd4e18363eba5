using UnityEngine;

public class MapManager : MonoBehaviour
{
    public MapManager()
    {
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
