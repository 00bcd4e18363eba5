/*
 * Prepares the garage or car-dealer scene, depending on the state chosen in the inspector. The
 * garage spawns the current car only when the player owns at least one car. When LoadingScreen is
 * "MainMenu", it swaps the loading view for the main menu and adds the terms dialog if the terms
 * are not yet accepted. The dealer opens the car named by DiscountCar, or the default shop car
 * when that parameter is null or empty.
 */
using UnityEngine;

public class GarageStarter : MonoBehaviour
{

    public GarageStarterState state;
    
    private IDialogManager _dialogManager;
    private void Start()
    {
        if (state == GarageStarterState.GARAGE)
        {
            var cars = CarManager.ins.GarageCars;
            if (cars.Count > 0)
            {
                CarManager.ins.SpawnCurrentCarGarage();
            }

            _dialogManager = ManagerLocator.Get<IDialogManager>();

            if (ManagerLocator.Get<INavigationManager>().GetParam<string>("LoadingScreen") == "MainMenu")
            {
                ManagerLocator.Get<IDialogManager>().Close<LoadingView>();
                _dialogManager.Open<MainMenuDialog>();
                if (!AssistantLocator.Get<ISettingsAssistant>().isAcceptedTerms)
                {
                    _dialogManager.Open<SequrityTermsDialog>();
                }
                // The version check starts once the menu is up, so an update prompt shows on top.
                PlatformManager.ins.GetCurrentGameVersionCode(PlatformManager.ins.CheckGameVersionAndLoadData);
            }
        }else if (state == GarageStarterState.AUTODEALER)
        {
            string discountCar = ManagerLocator.Get<INavigationManager>().GetParam<string>("DiscountCar");
            if (!string.IsNullOrEmpty(discountCar))
            {
                CarManager.ins.OpenShopCarByID(discountCar);
            }
            else
            {
                CarManager.ins.SpawnCarshopCar();    
            }
        }
        
    }
}
