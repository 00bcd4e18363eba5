/*
 * Keeps one persistent UI controller that maps UIState values to the canvases found under
 * uiStatesObject and shows one state at a time by enabling only its canvas. Button handlers call
 * its public methods by name through OnClick, and windows are closed last in, first out from
 * openedWindows. Releasing Escape, Home or Backspace sends Escape to the dialog manager. Other
 * components subscribe to AnyChanged and AnySocialChanged and are notified through Changed and
 * UpdateSocial.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using DG.Tweening;
using System;
using System.Security.Cryptography;

[System.Serializable]
public class UIBackButtonBackState
{
    public UIManager.UIState currentState;
    public UIManager.UIState backToState;
}

public class UIManager : MonoBehaviour
{
    public enum UIState
    {
        NONE,
        MAIN_MENU,
        GARAGE,
        ABOUT,
        FREE_RIDE,
        VISUAL_TUNING,
        SETTINGS,
        GET_GOLD,
        PROFILE,
        CAR_SHOP,
        VINYLS,
        PAINTING,
        RIMS,
        BACK_BUTTON,
    };

    public enum BTN_MESSAGE
    {
        NONE,
        BuyWithGold,
        BuyWithMoney,
        Sell,
        SetCurrentTuning,
        StopMusicManager,
        PlayMusicManager,
        NextTrackMusicManager,
        BuyLocation0,
    };

    #region singleton
    public static UIManager ins;
    #endregion

    #region variables
    [SerializeField]
    public  Dictionary<UIState, Canvas> uistates = new Dictionary<UIState, Canvas>();
    private string selectedItem;

    public List<UIWindowBase> openedWindows = new List<UIWindowBase>();

    [SerializeField]
    private Transform uiStatesObject;

    public delegate void ChangedUIState(UIState type);
    public event Action<UIState> ChangeUIEvent;

    public Action AnySocialChanged;
    public void Changed()
    {
        if (AnyChanged != null)
            AnyChanged();
    }
    public Action AnyChanged;

    public void UpdateSocial()
    {
        if (AnySocialChanged != null)
            AnySocialChanged();
    }

    public List<UIBackButtonBackState> backStates = new List<UIBackButtonBackState>();
    public ChangedUIState D_UIState;

    public UIState uistate;
    public UIState lastUIState;

    private IDialogManager _dialogManager;
    #endregion

    #region methods
    void Awake()
    {
        if (ins == null)
        {
            ins = this;
            DontDestroyOnLoad(gameObject);
        }
        else Destroy(gameObject);

        foreach (Transform child in uiStatesObject)
        {
            try
            {
                // A child whose name is not a UIState name makes Enum.Parse throw, and a repeated
                // name makes Add throw; both cases are caught and the child is skipped.
                uistates.Add((UIState)Enum.Parse(typeof(UIState), child.name), child.gameObject.GetComponent<Canvas>());
            }
            catch 
            {
            }
        }
    }

    public void OnClick(string cmd)
    {
        var type = this.GetType();
        // GetMethod finds only public methods, and Invoke passes no arguments, so cmd must name a
        // public parameterless method such as "CloseLastOpenedWindow"; an unknown name is ignored.
        var method = type.GetMethod(cmd);
        if (method != null)
            method.Invoke(this, null);
    }


    public void ShowState(UIState newState)
    {
        // A state with no canvas in the map leaves every canvas disabled.
        foreach (var state in uistates)
        {
            if (state.Key != newState)
            {
                state.Value.enabled = false;
            }
            else
            {
                state.Value.enabled = true;
            }
            
           
        }
    }
    public void CloseLastOpenedWindow()
    {
        // The last entry of openedWindows is treated as the top window.
        if (openedWindows.Count > 0)
            openedWindows[openedWindows.Count - 1].Close();
    }


    public void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Home)||Input.GetKeyUp(KeyCode.Backspace))
        {
            ManagerLocator.Get<IDialogManager>().Escape();
        }
        
    }
    #endregion
}
