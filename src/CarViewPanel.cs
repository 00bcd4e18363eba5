/*
 * Shows one car's ID as a selectable list entry; a click hands this panel to the dialog, and
 * Select and Deselect only switch its highlight image.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarViewPanel : MonoBehaviour {
    public FriendsDialog dialog;
    public Image selectImage;
    public Text carName;
    public CarData carData;

    public void Init(CarData data) {
        carData = data;
        carName.text = data.carID;
    }

    public void SelectCar() {
        dialog.SelectCar(this);
    }

    internal void Deselect() {
        selectImage.enabled = false;
    }

    internal void Select() {
        selectImage.enabled = true;
    }
}
