/*
 * Shows the car-select buttons when the garage has cars; otherwise it shows the arrow to buy one.
 */
using UnityEngine;

public class GarageView : BaseView
{
    public GameObject buttonsSelectCar;
    public GameObject arrowGoToBuyCar;

    public override void UpdateView()
    {
        var cars = CarManager.ins.GarageCars;
        buttonsSelectCar.SetActive(cars != null && cars.Count > 0);
        // This is the exact opposite of the line above, so exactly one of the two objects is
        // active.
        arrowGoToBuyCar.SetActive(cars == null || !(cars.Count > 0));
    }
}
