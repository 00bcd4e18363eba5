/*
 * A MonoBehaviour whose Start and Update bodies are empty.
 */
using UnityEngine;

public class JsonHelper : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
