/*
 * Serializable shop entry that joins a decal's price, sprite, placement data and category. The
 * decal dialog filters entries by category.
 */
using System;
using System.Collections.
  Generic;
using UnityEngine;


[Serializable]
public class ShopDecal
{
    public int price;
    public Sprite sprite;
    public DecalData data;
    public DecalCategory category;
    public ShopDecal(int price, Sprite sprite, DecalData data, DecalCategory category)
    {
        this.price = price;
        this.sprite = sprite;
        this.data = data;
        this.category = category;
    }
}
