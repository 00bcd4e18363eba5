/*
 * Keeps at most one panel from a list open, picking panels by their id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIPanelsSelector : MonoBehaviour
{
    [SerializeField] private List<PanelControl> panels;

    public void ChangePanelState(int number)
    {
        OpenOrClose(number);
    }

    public void OpenOrClose(int number)
    {
        // First throws if no panel has this id; with duplicate ids, the first one in the list is
        // used.
        PanelControl panel = panels.First(s => s.id == number);
        // Clicking the open panel's id closes it, and any other id opens that panel.
        if (panel.isActive) DisablePanel(panel);
        else EnablePanel(panel);
    }

    public void DisablePanel(int number)
    {
        Debug.Log("disable panel " +  number);
        DisablePanel(panels.First(s => s.id == number));
    }

    public void DisablePanel(PanelControl panel)
    {
        panel.TryClose();
    }

    public void EnablePanel(int number)
    {
        EnablePanel(panels.First(f => f.id == number));
    }

    public void EnablePanel(PanelControl panel)
    {
        // Every panel, the target included, is closed first, and only active ones animate. Opening
        // an already open panel this way closes and then reopens it.
        panels.ForEach(t =>
        {
            DisablePanel(t.id);
        });
        panel.Open();
    }
}
