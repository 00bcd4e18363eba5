using Assets.Scripts.Lowriders_Client.logic.BuyBundle;
using System;
using UnityEngine;

/// <summary>
/// The start of the game, first in the first scene: registers the services and creates the managers
/// that live for the whole session.
/// </summary>
public class MainBootstrapper : MonoBehaviour
{
    /// <summary>
    /// Set while the loading view covers the screen.
    /// </summary>
    public static bool blockAllInput;

    private static readonly Type[] _managers =
    {
        typeof(FileManager), typeof(GameManager), typeof(UIManager), typeof(AudioManager), typeof(MusicManager), typeof(LocalizationManager),
        typeof(AlternativeInputManager), typeof(CarManager), typeof(ShopManager), typeof(SocialManager), typeof(GameEventsManager),
        typeof(ExclusiveManager), typeof(SyncManager), typeof(BotsManager), typeof(PaintManager), typeof(NewDecalsManager),
        typeof(GameAdsProvider), typeof(LowridersIAP), typeof(LoadingScreen), typeof(PlatformManager),
    };

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);

        var settingsManager = new SettingsManager();
        var settingsAssistant = new SettingsAssistant(settingsManager);
        var dialogsCanvas = new GameObject("Dialogs", typeof(Canvas));
        dialogsCanvas.transform.SetParent(transform, false);

        ManagerLocator.Register<ISettingsManager>(settingsManager);
        AssistantLocator.Register<ISettingsAssistant>(settingsAssistant);
        ManagerLocator.Register<IDialogManager>(new DialogManager(dialogsCanvas.transform));
        ManagerLocator.Register<INavigationManager>(new NavigationManager());
        ManagerLocator.Register<ICreditsManager>(new CreditsManager(settingsAssistant));

        // The managers look FileManager up when they wake, and PlatformManager the others, so
        // FileManager comes first and PlatformManager last.
        foreach (var manager in _managers)
        {
            // A manager whose fields hold assets (AudioManager's clips) is made from its prefab
            // under Resources/Managers.
            var prefab = Resources.Load<GameObject>("Managers/" + manager.Name);
            var managerObject = prefab != null ? Instantiate(prefab) : new GameObject(manager.Name);
            managerObject.transform.SetParent(transform, false);
            if (prefab == null) managerObject.AddComponent(manager);
        }
    }

    private void Start()
    {
        ManagerLocator.Get<IDialogManager>().Open<LoadingView>();
    }
}
