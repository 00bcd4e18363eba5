using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Single-instance overlay in which duplicates destroy themselves. It blocks all input from Start
/// until disabled.
/// </summary>
public class LoadingView : BaseDialog 
{

    public static LoadingView ins;

    public Text waitingLabel;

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

    public void Start()
    {
        waitingLabel.text = string.Empty;
        MainBootstrapper.blockAllInput = true;
    }

    public void OnDisable()
    {
        // Input is released whenever the view is disabled, not only when it is destroyed; a
        // duplicate that destroys itself leaves the block of the view that shows.
        if (ins == this)
        {
            MainBootstrapper.blockAllInput = false;
        }
    }

    public void ShowWaitText(string text)
    {
        waitingLabel.enabled = true;
        waitingLabel.text = text;
    }
}
