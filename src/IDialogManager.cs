using System;

public interface IDialogManager
{
    /// <summary>
    /// Creates the dialog of type T and opens it with the given parameters.
    /// </summary>
    T Open<T>(bool flag = false, Action onClose = null, params object[] param) where T : BaseDialog;
    void Close<T>() where T : BaseDialog;
    bool DialogIsOpened<T>() where T : BaseDialog;
    T GetOpenedDialog<T>() where T : BaseDialog;
    void CloseAllDialogs();
    /// <summary>
    /// The back button: runs the back action of the dialog opened last.
    /// </summary>
    void Escape();
    void ShowScreenMessage<T>(Action onClose, params object[] param) where T : BaseScreenMessage;
}
