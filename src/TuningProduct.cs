using UnityEngine;
using System;
[Serializable]
public class TuningProduct
{
    public TuningDetailStates id;
    public string ProductName;//Наименование детали
    public int GoldCost;//Стоймость золотом
    public int MoneyCost;//Стоймость в валюте
    public Sprite sprite;//Картинка детали
    public string uID; //Для наклеек, уникальные ID
    /// <summary>
    /// Used only for decals, to tell how to undo the change: ADDED, REMOVED or CHANGED.
    /// </summary>
    public ActionWithProduct actionWithProduct;//Сравнение изменения детали - например наклейки.
    public Color iconColor = Color.white;

    /// <summary>
    /// When iconColor is not passed, the icon stays white.
    /// </summary>
    public TuningProduct(TuningDetailStates id, string ProductName, int GoldCost = 0, int MoneyCost = 0, Sprite sprite = null, string uID = "", ActionWithProduct actionWithProduct = ActionWithProduct.NONE, Color? iconColor = null)
    {
        this.id = id;
        this.ProductName = ProductName;
        this.GoldCost = GoldCost;
        this.MoneyCost = MoneyCost;
        this.sprite = sprite;
        this.uID = uID;
        this.actionWithProduct = actionWithProduct;
        this.iconColor = iconColor ?? Color.white;
    }
}
