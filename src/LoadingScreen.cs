/*
 * Keeps one shared instance that turns a loading canvas and a wait-text label on and off.
 * ShowWithDelay shows the canvas and schedules Hide by name to run after the given number of
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour {
    public static  LoadingScreen ins;
    public Canvas                loadingScreen;

    public Text waitTextLabel;

    /// <summary>
    /// The first instance to wake becomes ins, and any later copy destroys its own GameObject, so
    /// callers always reach a single screen.
    /// </summary>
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

    void Start () {
	
	}

    public void ShowWithDelay(float delay)
    {
        Show();
        Invoke("Hide", delay);
    }

    public void Show()
    {
        loadingScreen.enabled = true;
    }

    public void Hide()
    {
        loadingScreen.enabled = false;
    }

    public void ShowWaitText(string text)
    {
        waitTextLabel.enabled = true;
        waitTextLabel.text = text;
    }

    public void HideWaitText()
    {
        waitTextLabel.enabled = false;
    }
}
