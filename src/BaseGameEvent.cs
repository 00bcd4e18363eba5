using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The event the player picked: its location, mode and the rewards it gives.
/// </summary>
[Serializable]
public class BaseGameEvent
{
    public string eventUID;
    public GameTypes gametype;
    public List<EventReward> rewards = new List<EventReward>();

    public DanceControl danceControll { get; set; }

    public LocationData locationData { get; set; }

    public Sprite GetLocationImage()
    {
        var texture = locationData != null ? locationData.GetImagePreview() : null;
        return texture != null ? Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)) : null;
    }
}
