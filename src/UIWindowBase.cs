/*
 * Fades a window in or out through its CanvasGroup and registers it in UIManager's list of open
 * windows.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIWindowBase : MonoBehaviour
{
    public CanvasGroup canvasGroup;

    public void Awake()
    {
        // canvasGroup must be assigned before Awake, because the window starts invisible and
        // ignores clicks.
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
    }

    public void Close()
    {
        // The window leaves the list at once, but it keeps taking clicks until the one-second fade
        // ends.
        Hidenimation();
        Debug.Log("per remove" + UIManager.ins.openedWindows.Count);
        UIManager.ins.openedWindows.Remove(this);
        Debug.Log( "after remove " + UIManager.ins.openedWindows.Count);

    }

    public void Open()
    {
        ShowAnimation();
        Debug.Log("per add" + UIManager.ins.openedWindows.Count);
        // The window is listed as soon as the fade-in starts, before it can receive clicks.
        UIManager.ins.openedWindows.Add(this);
        Debug.Log( "after add " + UIManager.ins.openedWindows.Count);
    }

    public void ShowAnimation()
    {
        // Fades alpha to 1 over one second, and turns on raycasts only when the fade finishes.
        DOTween
            .To(() => canvasGroup.alpha, x => canvasGroup.alpha = x, 1,1)
            .OnComplete(() =>
            { 
                canvasGroup.blocksRaycasts = true;
            });
    }

    public void Hidenimation()
    {
        DOTween
            .To(() => canvasGroup.alpha, x => canvasGroup.alpha = x, 0,1)
            .OnComplete(() =>
            {
                canvasGroup.blocksRaycasts = false;
            });
    }

}
