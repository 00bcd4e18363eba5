/*
 * Fills child images from the shared music source on every frame. It reads FFT spectrum data or
 * raw output samples into spectrum, then sets each image's fillAmount either from bin i or from
 * the average of image i's slice of the buffer.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MusicVisualizerImage : MonoBehaviour
{
    public bool UseOutputData;
    public FFTWindow MyFFTWindow = FFTWindow.BlackmanHarris;
    public float[] spectrum = new float[64];
    public List<Image> images = new List<Image>();

    // Use this for initialization
    private void Start()
    {
        // Images are collected once, at Start. GetComponentsInChildren also includes an Image on
        // this object itself, if it has one.
        images = GetComponentsInChildren<Image>().ToList();
    }

    private float MiddleValueById(int index)
    {
        // The slice size is the buffer length divided by the image count. For example, 64 samples
        // over 4 images gives 16 per image, so image 1 averages samples 16 to 31.
        int step = spectrum.Length / images.Count;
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

            for (int i = 0; i < images.Count; i++)
            {
                if (!UseOutputData)
                {
                    images[i].fillAmount = spectrum[i];
                }
                else
                {
                    images[i].fillAmount = MiddleValueById(i);
                }
            }
        }
    }
}
