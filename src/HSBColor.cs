/*
 * Holds a colour as hue, saturation, brightness and alpha, and converts it to a Color through
 * Unity's HSV conversion.
 */
using System;
using UnityEngine;

/// <summary>
/// A colour as hue, saturation and brightness, each 0..1.
/// </summary>
[Serializable]
public struct HSBColor
{
    public float h;
    public float s;
    public float b;
    public float a;

    public HSBColor(float h, float s, float b, float a)
    {
        this.h = h;
        this.s = s;
        this.b = b;
        this.a = a;
    }

    public static HSBColor FromColor(Color color)
    {
        return ColorSlidersPanel.FromColor(color);
    }

    public Color ToColor()
    {
        var color = Color.HSVToRGB(h, s, b);
        // HSVToRGB returns an opaque colour, so the alpha is set afterwards.
        color.a = a;
        return color;
    }
}
