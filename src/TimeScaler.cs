/*
 * Slider and pause button that drive Unity's time scale and show it as a whole percent. The slider
 * sets the scale directly. The button switches between a near-zero scale and the last real one,
 * keeping DOTween and the slider in step.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class TimeScaler : MonoBehaviour
{
    public Text textTimeScale;
    public Slider slider;

    public float lastTime;

    public Button buttonNormalScale;

    public void Start()
    {
        slider.onValueChanged.AddListener(SetTimeScale);
        if(buttonNormalScale!=null)
        buttonNormalScale.onClick.AddListener(StopCadr);
    }

    public void SetTimeScale(float scale)
    {

        Time.timeScale = scale;
        // The scale is cut to a whole percent, so 0.456 shows as "45%".
        textTimeScale.text = string.Format("{0}%", (int)(Time.timeScale * 100));
    }

    public void SetNormalTimeScale()
    {
        Time.timeScale = 1;
        slider.value = 1;
        textTimeScale.text = string.Format("{0}%", (int)(Time.timeScale * 100));
        DOTween.timeScale = 1;
    }

    public void StopCadr()
    {
        // A scale below 0.01 counts as paused, so the button restores lastTime. Otherwise it saves
        // the current scale and almost stops time.
        if (System.Math.Abs(Time.timeScale) < 0.01f)
        {
            Time.timeScale = lastTime;
        }
        else
        {
            lastTime = Time.timeScale;
            // 0.00001 * 100 truncates to 0, so the label reads "0%".
            Time.timeScale = 0.00001f;

        }



        DOTween.timeScale = Time.timeScale;
        textTimeScale.text = string.Format("{0}%", (int)(Time.timeScale * 100));
        slider.value = Time.timeScale;
    }


}
