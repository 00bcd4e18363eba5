using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One decal of the new-decal picker: shows the decal and its price; a click adds it to the car.
/// </summary>
public class AddNewDecalButton : MonoBehaviour, IPointerClickHandler
{
    public Image image;
    public Text priceText;

    private ShopDecal _decal;
    private AddNewDecalDialog _dialog;

    public void SetData(ShopDecal decal, AddNewDecalDialog dialog)
    {
        _decal = decal;
        _dialog = dialog;
        image.sprite = decal.sprite;
        priceText.text = decal.price.ToString();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (_dialog != null && _decal != null)
        {
            _dialog.AddNewDecal(_decal);
        }
    }
}
