/*
 * Calls SpawnElement when an output sample reaches amplitude, but at most once per delay seconds.
 * After a spawn, lastTime is pushed delay seconds ahead, which blocks further spawns in the same
 * frame and until that time passes.
 */
using System;
using UnityEngine;

public class MusicalItemsSpawnManager : MonoBehaviour
{
    private int spawnCount;

    public float lastTime;
    public Action SpawnElement;

    public float[] spectrum = new float[64];
    public float amplitude = 0.22f;
    public float delay = 0.7f;

    // Update is called once per frame
    private void Update()
    {
        if (MusicManager.ins.source.isPlaying)
        {
            MusicManager.ins.source.GetOutputData(spectrum, 0);

            for (int i = 0; i < spectrum.Length; i++)
            {
                if (spectrum[i] >= amplitude && lastTime < Time.time && SpawnElement != null)
                {
                    SpawnElement();
                    lastTime = delay + Time.time;
                }
            }
        }
    }
}
