/*
 * Base for all game dialogs: it fades a required CanvasGroup in on Open and out on Close with
 * DOTween, then destroys the GameObject half a second after closing. Awake hides the dialog unless
 * the active scene is "Dialogs", resolves the dialog manager and settings assistant, and
 * subscribes UpdateView to UIManager's AnyChanged event, which DestroyDialog removes again.
 * Subclasses hook in through OnOpen, OnDialogClose, UpdateView and BackButtonActions, and Close
 * does its work once per instance.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;


public interface IDialog
{
    bool isForseEnabled { get; set; }  
    bool IsOpened { get; set; }
}

/// <summary>
/// Базовий клас усіх діалогів в грі.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public abstract class BaseDialog : MonoBehaviour, IDialog
{    
    /// <summary>
    /// Викликається при закриванні діалогу.
    /// </summary>
    public Action OnClose;

    /// <summary>
    /// Fade length in seconds; zero or less switches alpha and raycast blocking at once.
    /// Destruction is still scheduled 0.5 s after Close, so a longer fade-out does not reach zero
    /// first.
    /// </summary>
    [SerializeField] private float _animationDuration = 0.4f;

    private CanvasGroup _canvasGroup;    
    protected IDialogManager _dialogManager;
    protected ISettingsAssistant als;

    /// <summary>
    /// Set by the first Close call; later calls return early, so OnClose and OnDialogClose run
    /// once.
    /// </summary>
    private bool isClosed = false;

    #region Private

    private void Awake() 
    {
        _canvasGroup = GetComponent<CanvasGroup>();
        DeactivateDialogOnStart();
        _dialogManager = ManagerLocator.Get<IDialogManager>();
        als = AssistantLocator.Get<ISettingsAssistant>();
        

        UIManager.ins.AnyChanged += UpdateView;
        // Each dialog that awakes stores Time.time, the seconds since startup, in the settings
        // assistant's LastSessionLengh.
        als.LastSessionLengh = Time.time;
    }

    public void DeactivateDialogOnStart()
    {
        // Outside the scene named "Dialogs" the dialog starts transparent, ignores raycasts and is
        // deactivated until Open; in that scene it stays as it was authored.
        if (SceneManager.GetActiveScene().name != "Dialogs")
        {
            _canvasGroup.blocksRaycasts = false;
            _canvasGroup.alpha = 0;
            this.gameObject.SetActive(false);
        }
    }

    public virtual void UpdateView() { }


    /// <summary>
    /// Відкрити діалог.
    /// </summary>
    public void Open(Action onClose = null, params object[] param)
    {
        this.gameObject.SetActive(true);
        // Replaces any callback stored by an earlier Open.
        OnClose = onClose;
        IsOpened = true;

        if (_canvasGroup == null)
        {
            _canvasGroup = GetComponent<CanvasGroup>();
        }

        if (_animationDuration <= 0)
        {
            _canvasGroup.alpha = 1;
            _canvasGroup.blocksRaycasts = true;
        }
        else
        {
            // Fades from the current alpha up to 1, and only turns on raycast blocking when the
            // tween completes, so the dialog takes no clicks while it appears.
            DOTween.To(() => _canvasGroup.alpha, x => _canvasGroup.alpha = x, 1f, _animationDuration).OnComplete(() =>
            {
                _canvasGroup.blocksRaycasts = true;
            });
        }

        // OnOpen runs as soon as the fade starts, not when it ends.
        OnOpen(param);
    }

    protected virtual void OnOpen(params object[] param)
    {
    }

    public bool isForseEnabled { get; set; }

    public bool IsOpened { get; set; }

    /// <summary>
    /// Викликається при закриті поточного діалога. Залежить від контексту і може по різному працювати для різних дочірніх діалогів.
    /// </summary>
    public virtual void BackButtonActions()
    {
        Close();
    }

    /// <summary>
    /// Закрити діалог.
    /// </summary>
    public void Close()
    {
        if (_canvasGroup == null) 
        {
            _canvasGroup = GetComponent<CanvasGroup>();
        }

        if (!isClosed)
        {
            isClosed = true;
        }
        else
        {
            return;
        }

        // The close callback runs before OnDialogClose and before the fade-out starts.
        if (OnClose != null)
        {
            OnClose();
        }

        OnDialogClose();

        if (_animationDuration <= 0)
        {
            _canvasGroup.blocksRaycasts = false;
            _canvasGroup.alpha = 0;
        }
        else
        {
            // Raycasts are cut at once, so the dialog stops taking input while it fades out.
            _canvasGroup.blocksRaycasts = false;

            DOTween.To(() => _canvasGroup.alpha, x => _canvasGroup.alpha = x, 0f, _animationDuration);
        }

        // Invoke finds the method by its name string, so renaming DestroyDialog stops the dialog
        // from being destroyed.
        Invoke("DestroyDialog", 0.5f);
    }

    public virtual void OnDialogClose()
    { 
    }

    public void DestroyDialog() 
    {
        UIManager.ins.AnyChanged -= UpdateView;
        DestroyObject(this.gameObject);
    }

    #endregion
}
