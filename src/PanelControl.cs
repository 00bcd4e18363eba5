/*
 * Slides a panel between two local Y positions and records whether it currently counts as open.
 */
using System;
using DG.Tweening;
using UnityEngine;

[System.Serializable]
public class PanelControl : MonoBehaviour
{
    public int id;
    public bool isActive;
    public RectTransform panelTransform;
    public float closePosition;
    public float openPosition;

    public void Open()
    {
        isActive = true;
        OpenAnimation();
    }

    public void TryClose()
    {
        // Only an open panel is closed, so repeated close calls start no new tween.
        if (isActive)
        {
            isActive = false;
            CloseAnimation();
        }
    }

    /// <summary>
    /// The half-second tweens leave isActive alone, so calling them directly does not change the
    /// flag.
    /// </summary>
    public void OpenAnimation()
    {
        panelTransform.DOLocalMoveY(openPosition, 0.5f);
    }

    public void CloseAnimation()
    {
        panelTransform.DOLocalMoveY(closePosition, 0.5f);
    }
}
