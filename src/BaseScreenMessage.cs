using System;
using UnityEngine;

/// <summary>
/// A short message over the screen (a district name, a notice) that goes away by itself.
/// </summary>
public class BaseScreenMessage : MonoBehaviour
{
    [SerializeField] protected float showTime = 3f;

    private Action _onClose;

    public virtual void OnOpen(Action onClose = null, params object[] param)
    {
        _onClose = onClose;
        Invoke("Hide", showTime);
    }

    private void Hide()
    {
        if (_onClose != null)
        {
            _onClose();
        }
        Destroy(gameObject);
    }
}
