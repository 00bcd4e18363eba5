/*
 * Shows one shop cart entry from its TuningProduct and lets the player undo that entry through
 * ShopManager, after which the owning shop dialog is re-initialised.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// View каждого предмета в магазине
/// </summary>
public class ShopItemView : MonoBehaviour
{
    public UnityEngine.UI.Text NameText;
    public UnityEngine.UI.Text CosText;
    public Image img;
    public TuningProduct product;
    public ShopDialog shopDialog;
    public GameObject goldIcon;
    public void UpdateInfo()
    {
        NameText.text = product.ProductName;
        CosText.text = product.GoldCost.ToString();
        img.sprite = product.sprite;
        // A cost of zero or below hides the gold icon and replaces the number with a white "Free".
        if (product.GoldCost <= 0)
        {
            goldIcon.SetActive(false);
            CosText.color = Color.white;
            CosText.text = "Free";
        }
    }

    public void RemoveTuning()
    {
        ShopManager.ins.RemoveTuning(product);
        shopDialog.Init();
    }
}
