/*
 * Keeps one persistent game-wide object that tracks the current game state, turns stored
 * experience into a player level, awards experience, and applies and stores graphics settings.
 * Awake builds the cumulative experience table levelsExp. Every level query searches that table
 * against the experience held by the settings assistant, which is fetched only in Start, so these
 * calls need Start to have run. GiveExperience reads the next threshold before adding experience,
 * so it can open the level-up dialog first. Graphics setters write the chosen value into the
 * settings assistant; the vSync and antialiasing setters also apply it to QualitySettings, while
 * the shadow and reflection setters raise OnChangeGraphicsSettings for listeners.
 */
using UnityEngine;

using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using SmartLocalization;
using UnityEngine.Purchasing;
using System;
using Lean.Localization;


public class GameManager : MonoBehaviour
{
    #region singleton
    public bool carInGarageCanMove = false;
    public static GameManager ins;
    #endregion

    #region variables
    public static UIManager.UIState uiState;
 
    public BaseGameType currentGameType;
    public LocationData selectedLocationData;
    public DanceControl selectedDanceControl;

    public GameState currentGamestate;
    public GameState previousGamestate;

    public bl_OrbitTouchPad cameraOrbitTouchZone;

    public List<string> pers;

    public string CurrentLocationName;

    private ISettingsAssistant _settingAssistant;


    public  void SetTouchZoneState(bool active)
    {
        if (cameraOrbitTouchZone != null)
        {
            cameraOrbitTouchZone.gameObject.SetActive(active);
        }
    }
    #endregion

    #region methods
    /// <summary>
    /// A second instance destroys itself, but Destroy is deferred, so it still runs the lines below
    /// in this frame; the first instance survives scene loads and is reached through ins.
    /// </summary>
    void Awake()
    {
        if (ins == null)
        {
            ins = this;
            DontDestroyOnLoad(gameObject);
        }
        else Destroy(gameObject);
        carInGarageCanMove = false;
        CalculateExpirienceForLevels();

    }

    public void OpenGarageInvoke(float invokeTime)
    {
        // Invoke looks the method up by its string name after invokeTime seconds, so renaming
        // OpenGarageDialog leaves this call with nothing to run.
        Invoke("OpenGarageDialog",invokeTime);
    }

    public void OpenGarageDialog()
    {
        ManagerLocator.Get<IDialogManager>().Open<GarageSelectCarDialog>(false);
    }

    public void PlayDance()
    {
    }

  
    public int[] levelsExp; //предрасчитанные данные для досточки уровней 

    private int baseXpForStart = 1024;  //для левелинг системы 

    public int maxLevel = 150;       //макс лвл тут определяюем 

    public int percentMultpler = 13;   // шаг роста для хправления балансом

    public float xpMultipler = 1.5f;   // шаг роста для хправления балансом

    /// <summary>
    /// функция get лвла персонажа информации в Assistant 
    /// </summary>
    /// <returns></returns>
    [ContextMenu("GetCurrentLevel")]
    public int GetCurrentLevel()
    {
        var currentExp = _settingAssistant.Experience;
        var outLevel = 0;
        // Level L is returned when experience lies in (levelsExp[L-1], levelsExp[L]]; with the
        // default table, 30000 lies between 19968 and 39936, so i = 1 matches and 2 is returned.
        // Experience at or below levelsExp[1], including 0 and exactly 19968, matches nothing and
        // gives level 1, and anything above the last entry gives maxLevel.
        if (currentExp <= levelsExp[levelsExp.Length - 1])
        {
            for (int i = 1; i < levelsExp.Length - 1; i++)
            {
                if (levelsExp.Length >= i + 1)
                {
                    if (currentExp > levelsExp[i] && currentExp <= levelsExp[i + 1])
                    {
                        outLevel = i;
                    }
                }
                else
                {
                    outLevel = maxLevel;
                }
            }
        }
        else
        {
            return maxLevel;
        }
        return outLevel + 1;
    }

    public int GetCurrentLevelByExp(int exp)
    {
        var outLevel = 0;
        // Same banding as GetCurrentLevel, applied to the exp argument instead of the stored
        // experience.
        if (exp <= levelsExp[levelsExp.Length - 1])
        {
            for (int i = 1; i < levelsExp.Length - 1; i++)
            {
                if (levelsExp.Length >= i + 1)
                {
                    if (exp > levelsExp[i] && exp <= levelsExp[i + 1])
                    {
                        outLevel = i;
                    }
                }
                else
                {
                    outLevel = maxLevel;
                }
            }
        }
        else
        {
            return maxLevel;
        }
        return outLevel + 1;
    }

    public int GetExpForNextLevel()
    {
        // Returns the cumulative total that ends the current band, not the amount still missing:
        // at 30000 experience the level is 2, and levelsExp[2] = 39936 comes back. Past the last
        // table entry there is no next level, and -1 is returned.
        var lvl = GetCurrentLevel();
        if (_settingAssistant.Experience <= levelsExp[levelsExp.Length - 1])
        {
            if (levelsExp.Length >= lvl)
            {
                return levelsExp[lvl];
            }
            else
            {
                return -1;
            }
        }
        return -1;
    }

    public int GetPreviousLevelExp()
    {
        // Gives the cumulative total where the current band starts, levelsExp[level - 1]: 19968 at
        // level 2 and 0 at level 1.
        var prevlvl = GetCurrentLevel() - 1;
        if (prevlvl <= levelsExp.Length)
        {
            return levelsExp[prevlvl];
        }
        else
        {
            return 0;
        }
    }

    public void ChangeGamestate(GameState newState)
    {
        // Only a real change moves the old state into previousGamestate, so setting the same state
        // again keeps the remembered one.
        if (currentGamestate != newState)
        {
            previousGamestate = currentGamestate;
            currentGamestate = newState;
        }
    }
    /// <summary>
    /// опыт левелнг системы
    /// </summary>
    [ContextMenu("CalculateExpirienceForLevels")]
    public void CalculateExpirienceForLevels()
    {
        // The table holds maxLevel cumulative thresholds, with index 0 at 0, since a new int array
        // starts zeroed and the last line sets it again.
        levelsExp = new int[maxLevel];
        for (int i = 1; i < levelsExp.Length; i++)
        {
            // temp does not depend on i, so every level adds the same step: 1024 * 13 / 100 * 100
            // * 1.5 = 19968 with the default fields. That gives levelsExp[i] = i * 19968 and a
            // last entry of 149 * 19968 = 2975232 for 150 levels.
            var temp = (float)baseXpForStart * percentMultpler / 100f * 100f * xpMultipler;
            levelsExp[i] = levelsExp[i-1]+ (int)temp;
        }

        levelsExp[0] = 0;
    }

    void Start()
    {
        // ApplyGraphycsSettings below already reads this reference, so the assignment has to come
        // first.
        _settingAssistant = AssistantLocator.Get<ISettingsAssistant>();
        
        ApplyGraphycsSettings();
        LoadingScreen.ins.Hide();
    }

    void Update()
    {
        // Copies the game's time scale to DOTween every frame, so tweens slow down or stop
        // together with the game.
        DOTween.timeScale = Time.timeScale;
    }

    public void GiveExperience(int exp)
    {
        if (ins.GetCurrentLevel() < 500)
        {
            // With the default table, at 30000 experience the next threshold is 39936; an award of
            // 10000, more than the remaining 9936, opens the dialog before the sum is stored.
            int expForNextLvl = GetExpForNextLevel();
            // Opens the level-up dialog before adding exp, when the award is larger than what
            // remains to the next threshold; past the last threshold (-1) there is no next level.
            if (expForNextLvl >= 0 && exp > expForNextLvl - AssistantLocator.Get<ISettingsAssistant>().Experience)
            {
                ManagerLocator.Get<IDialogManager>().Open<LevelUpDialog>();
            }
            _settingAssistant.Experience += exp;
        }
        else
        {
            Debug.Log("MAX LEVEL ");
        }
    }


    public void SynevelGamesCom()
    {
        Application.OpenURL("http://studio.example");
    }

    public void LowridersSynevelGamesCom()
    {
        Application.OpenURL("http://lowriders.studio.example");
    }

    public void Twitter()
    {
        Application.OpenURL("http://twitter.com/ExampleStudio");
    }

    public void Facebook()
    {
        Application.OpenURL("http://facebook.com/ExampleStudio");
    }

    public void Vk()
    {
        Application.OpenURL("http://vk.com/examplestudio");
    }

    public void BuyCar(CarData buyCar)
    {
    }

    #region Graphics Settings

    /// <summary>
    /// Opens the daily bonus dialog if more than 1 day has passed since the last launch.
    /// </summary>
    public void CheckLastLanunch()
    {
        DateTime lastLaunchTime = AssistantLocator.Get<ISettingsAssistant>().LastLaunchTime;
        DateTime now = DateTime.Now;
        var difference = now.Subtract(lastLaunchTime);
        var days = difference.TotalDays; 

        // TotalDays counts elapsed time, not calendar days, so more than 24 hours must pass since
        // the stored time; 23 hours later nothing happens. The stored time is refreshed only when
        // the bonus is given, so launches in between do not push it forward.
        if (days > 1)
        {
            AssistantLocator.Get<ISettingsAssistant>().PlayDaysCount++;
            AssistantLocator.Get<ISettingsAssistant>().LastLaunchTime = DateTime.Now;
            ManagerLocator.Get<IDialogManager>().Open<SelectGiftDialog>(false, null,Lean.Localization.LeanLocalization.GetTranslationText("Daily bonus"));
        }
    }
    public void ApplyGraphycsSettings()
    {
        // Reapplies the stored antialiasing and vSync choices to QualitySettings; each setter
        // writes the same value back to the assistant.
        ChangeAntianalising(_settingAssistant.QualityAntialiasing);
        ChangeVSync(_settingAssistant.QualityVSync);
    }

    /// <summary>
    /// Only stores the value and notifies OnChangeGraphicsSettings listeners, which apply it
    /// themselves.
    /// </summary>
    public void ChangeShadows(int value)
    {
        _settingAssistant.QualityShadows = value;
        GraphicSettingsChanged();
    }

    public Action OnChangeGraphicsSettings;
    public void GraphicSettingsChanged()
    {
        if (OnChangeGraphicsSettings != null)
            OnChangeGraphicsSettings();
    }

    public Action OnChangeSoundSettings;
    public void ChangeVSync(int value)
    {
        // Applied straight to QualitySettings, and raises no OnChangeGraphicsSettings event,
        // unlike the shadow and reflection setters.
        QualitySettings.vSyncCount = value;
        _settingAssistant.QualityVSync = value;
    }

    public void ChangeRealtimeReflections(int value)
    {
        _settingAssistant.QualityRealtimeReflections = value;
        GraphicSettingsChanged();
    }

    public void ChangeAntianalising(int value)
    {
        // Maps the stored level to MSAA samples: 3 to 8, 2 to 4, 1 to 2 and 0 to 0 (off). Any
        // other value changes neither QualitySettings nor the stored setting.
        if (value == 3)
        {
            QualitySettings.antiAliasing = 8;
            _settingAssistant.QualityAntialiasing = value;
            Debug.Log("X8");
        }
        else if (value == 2)
        {
            QualitySettings.antiAliasing = 4;
            _settingAssistant.QualityAntialiasing = value;
            Debug.Log("X4");
        }
        else if (value == 1)
        {
            QualitySettings.antiAliasing = 2;
            _settingAssistant.QualityAntialiasing = value;
            Debug.Log("X2");
        }
        else if (value == 0)
        {
            QualitySettings.antiAliasing = 0;
            _settingAssistant.QualityAntialiasing = value;
            Debug.Log("Disabled");
        }


    }
    #endregion
    #endregion
}
