/*
 * Drives a row of sliders from the shared music source on every frame while it plays. Start clones
 * the first child until there are maxRow sliders. Update then fills spectrum with either FFT
 * spectrum data or raw output samples and writes one value to each slider. In spectrum mode,
 * slider i shows bin i; in output mode, it shows the average of an equal slice of the buffer.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MusicVisualizer : MonoBehaviour
{
    public int maxRow;
    public bool UseOutputData;
    public FFTWindow MyFFTWindow = FFTWindow.BlackmanHarris;
    public float[] spectrum = new float[64];
    public List<Slider> sliders = new List<Slider>();

    public bool spawnRaws = true;

    // Use this for initialization
    private void Start()
    {
        if (spawnRaws)
        {
            // maxRow - 1 clones plus the original child, reused below, give exactly maxRow
            // sliders; for example, maxRow 8 gives 7 clones and the template.
            for (int i = 0; i < maxRow - 1; i++)
            {
                AddObjToArray(transform.GetChild(0), true);
            }

            AddObjToArray(transform.GetChild(0), false);
            gameObject.GetComponent<GridLayoutGroup>().CalculateLayoutInputHorizontal();
        }
    }

    public void AddObjToArray(Transform obj, bool instance)
    {
        Transform newObj;
        if (instance)
        {
            newObj = Instantiate(obj);
        }
        else
        {
            newObj = obj;
        }

        newObj.SetParent(transform);
        newObj.localScale = Vector3.one;
        newObj.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
        sliders.Add(newObj.GetComponent<Slider>());
    }

    private float MiddleValueById(int index)
    {
        // Integer division splits the buffer into maxRow equal slices. With 64 samples and maxRow
        // 8, step is 8, and index 2 averages samples 16 to 23.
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

    [ContextMenu("GetChildSliders")]
    public void GetChildSliders()
    {
        sliders.Clear();
        sliders.AddRange(GetComponentsInChildren<Slider>().ToList());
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

            // Sliders are indexed up to maxRow, so the list must hold at least maxRow entries.
            for (int i = 0; i < maxRow; i++)
            {
                if (!UseOutputData)
                {
                    sliders[i].value = spectrum[i];
                }
                else
                {
                    sliders[i].value = MiddleValueById(i);
                }
            }
        }
    }
}
