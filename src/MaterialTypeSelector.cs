/*
 * Passes this item's colorType to the paint dialog's ChangeMaterialType whenever the pointer
 * clicks it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Lean.Localization;
public class MaterialTypeSelector : MonoBehaviour, IPointerClickHandler
{
    public Toggle toggle;
    [SerializeField]
    private PaintCarDialog paintDialog;
    
    public ColorType colorType;

 

    public void OnPointerClick(PointerEventData eventData)
    {
        paintDialog.ChangeMaterialType(colorType);
    }
}
