/*
 * One decal tile. SetData looks up the decal's sprite by spriteID and shows it in the decal's
 * colour. A click hands the decal back to the owning DecalsDialog for editing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DecalsDialogItem : MonoBehaviour, IPointerClickHandler
{
    public DecalData decal;
    public DecalsDialog dialog;
    public Image image;

    public void SetData(DecalData decalData, DecalsDialog dialog)
    {
        this.dialog = dialog;
        this.decal = decalData;

        ShopDecal shopDecal = NewDecalsManager.ins.GetDecalByID(decal.spriteID);

        // Alpha is forced to 1 on the decal's own colour before it is copied, so the tile is
        // always drawn fully opaque.
        decal.color.a = 1;
        image.color = decal.color;
        image.sprite = shopDecal.sprite;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        dialog.SelectAndEditDecal(decal);
    }
}
