/*
 * Plays a particle system whenever any entry of the music source's data reaches amplitude,
 * checking indexes from startRange (inclusive) up to endRange (exclusive).
 */
using UnityEngine;

public class MusicVisualizerParticles : MonoBehaviour
{
    public int maxRow;
    public bool UseOutputData;
    [Range(0, 64)] public int startRange;
    [Range(0, 64)] public int endRange;

    public ParticleSystem particles;
    public bool changeSize;


    public FFTWindow MyFFTWindow = FFTWindow.BlackmanHarris;
    public float[] spectrum = new float[64];
    public float amplitude = 0.22f;

    private float MiddleValueById(int index)
    {
        int step = spectrum.Length / maxRow;
        int first = step * index;
        int next = first + step;
        float middle = 0;
        for (int i = first; i < next; i++)
        {
            if (spectrum.Length > i)
            {
                middle = middle + spectrum[i];
            }
        }

        return middle / step;
    }


    // Update is called once per frame
    private void Update()
    {
        if (MusicManager.ins.source.isPlaying)
        {
            if (!UseOutputData)
            {
                MusicManager.ins.source.GetSpectrumData(spectrum, 0, MyFFTWindow);
            }
            else
            {
                MusicManager.ins.source.GetOutputData(spectrum, 0);
            }


            // Play is called once for each qualifying index in a frame, because the loop does not
            // stop at the first hit. endRange may be 64 because it is an exclusive bound on the
            // 64-entry buffer.
            for (int i = startRange; i < endRange; i++)
            {
                if (spectrum[i] >= amplitude)
                {
                    particles.Play();
                }
            }
        }
    }
}
