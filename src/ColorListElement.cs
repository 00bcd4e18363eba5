/*
 * List item that tints its Image with the color at its placement in the shared data list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class ColorListElement : PooledScrollRectElement<Color> {

    public Image Img;
    
    public override void Setup(int placement, List<Color> allData) {

        Img.color = allData[placement];
    }
}
