using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of toggles of which one is on: picks an index (a quality level, a shadow mode ...) and
/// reports it through onValueChanged.
/// </summary>
public class TogglePanel : MonoBehaviour
{
    /// <summary>
    /// One toggle per value, in value order.
    /// </summary>
    public List<Toggle> toggles;

    public event Action<int> onValueChanged;

    private void Awake()
    {
        for (int i = 0; i < toggles.Count; i++)
        {
            int index = i;
            toggles[i].onValueChanged.AddListener(isOn =>
            {
                // Only the toggle switched on counts; the one switched off by it says nothing.
                if (isOn)
                {
                    ValueChange(index);
                }
            });
        }
    }

    /// <summary>
    /// Selects the value: its toggle turns on, the others off, and onValueChanged reports it.
    /// </summary>
    public void ValueChange(int value)
    {
        for (int i = 0; i < toggles.Count; i++)
        {
            toggles[i].SetIsOnWithoutNotify(i == value);
        }
        if (onValueChanged != null)
        {
            onValueChanged(value);
        }
    }
}
