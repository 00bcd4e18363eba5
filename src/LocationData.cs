/*
 * Holds one location's serializable settings (price, unlock level, money and experience
 * multipliers, bet limits) and loads its preview texture from Resources by locationID.
 */
using System;
using UnityEngine;

[Serializable]
public class LocationData
{
    public string locationID;
    public string locationName;
    public int goldCost;
    public int levelForOpen;
    public float locationMultiplerMoney;
    public float locationMultiplerExperience;
    public int HoppingMinBet;
    public int HoppingMaxBet;


    public LocationData()
    {
    }

    public Texture2D GetImagePreview()
    {
        return Resources.Load<Texture2D>(string.Format("LocationImages/{0}", locationID));
    }
    
}
