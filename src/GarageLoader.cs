/*
 * Half a second after start, calls LoadGarage by its name string to open the Garage with
 * LoadingScreen set to MainMenu.
 */
using UnityEngine;

public class GarageLoader : MonoBehaviour
{
    private void Start()
    {
        Invoke("LoadGarage" , 0.5f);
    }

    void LoadGarage()
    {
        ManagerLocator.Get<INavigationManager>().To("Garage").WithParam("LoadingScreen" , "MainMenu").Go();
    }
}
