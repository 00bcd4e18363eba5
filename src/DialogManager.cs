using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Creates dialogs from their type under a canvas that survives scene loads, and keeps them in the
/// order they were opened.
/// </summary>
public class DialogManager : IDialogManager, IManager
{
    private readonly Transform _root;
    private readonly List<BaseDialog> _opened = new List<BaseDialog>();

    public DialogManager(Transform root)
    {
        _root = root;
    }

    public T Open<T>(bool flag = false, Action onClose = null, params object[] param) where T : BaseDialog
    {
        // A dialog with a prefab at Resources "Dialogs/<type>" is made from it, any other from its type.
        var prefab = Resources.Load<T>("Dialogs/" + typeof(T).Name);
        T dialog;
        if (prefab != null)
        {
            dialog = Object.Instantiate(prefab, _root);
        }
        else
        {
            var dialogObject = new GameObject(typeof(T).Name);
            dialogObject.transform.SetParent(_root, false);
            dialog = dialogObject.AddComponent<T>();
        }
        _opened.Add(dialog);
        // The dialog reports its own Close through OnClose, so the list stays in step.
        dialog.Open(() =>
        {
            dialog.IsOpened = false;
            _opened.Remove(dialog);
            if (onClose != null)
            {
                onClose();
            }
        }, param);
        return dialog;
    }

    public void Close<T>() where T : BaseDialog
    {
        var dialog = GetOpenedDialog<T>();
        if (dialog != null)
        {
            dialog.Close();
        }
    }

    public bool DialogIsOpened<T>() where T : BaseDialog
    {
        return GetOpenedDialog<T>() != null;
    }

    public T GetOpenedDialog<T>() where T : BaseDialog
    {
        _opened.RemoveAll(d => d == null);
        return _opened.OfType<T>().LastOrDefault(d => d.IsOpened);
    }

    public void CloseAllDialogs()
    {
        foreach (var dialog in _opened.Where(d => d != null && !d.isForseEnabled).ToList())
        {
            dialog.Close();
        }
    }

    public void Escape()
    {
        // The back key does nothing while the loading view covers the screen.
        if (MainBootstrapper.blockAllInput)
        {
            return;
        }
        _opened.RemoveAll(d => d == null);
        var top = _opened.LastOrDefault(d => d.IsOpened && !d.isForseEnabled);
        if (top != null)
        {
            top.BackButtonActions();
        }
    }

    public void ShowScreenMessage<T>(Action onClose, params object[] param) where T : BaseScreenMessage
    {
        var messageObject = new GameObject(typeof(T).Name);
        messageObject.transform.SetParent(_root, false);
        messageObject.AddComponent<T>().OnOpen(onClose, param);
    }
}
