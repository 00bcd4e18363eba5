/*
 * Keeps a hue/saturation/brightness colour that three sliders edit, one component per setter.
 * After each change ApplyColor converts it to RGB, tints the material with the bare hue at full
 * saturation and brightness, and passes the RGB colour to OnChangeColor. UpdateSliders works the
 * other way: it turns an RGB colour into HSB and writes the parts into the sliders. The static
 * FromColor does an RGB-to-HSB conversion with hue scaled into 0..1.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ColorSlidersPanel : MonoBehaviour
{
	[SerializeField] public Slider _sliderHue;
	[SerializeField] public Slider _sliderSaturation;
	[SerializeField] public Slider _sliderBrightnes;
	[SerializeField] public Material _colorMaterial;

	public Action<Color> OnChangeColor;

	public HSBColor CurrentColorHSB;
	public Color CurrentColor;
	public void SetHue(float val)
	{
		CurrentColorHSB.h = val;

		ApplyColor();
	}
	public void SetSaturation(float val)
	{
		CurrentColorHSB.s = val;
		ApplyColor();
	}

	public void SetBrightnes(float val)
	{
		CurrentColorHSB.b = val;
		ApplyColor();
	}

	/// <summary>
	/// Fixes saturation and brightness at 1 and alpha at 1, so the result is the pure hue whatever
	/// the sliders say.
	/// </summary>
	public Color GetOnlyCurrentColorWitoutBrightnes()
	{
		HSBColor hueColor = new HSBColor(CurrentColorHSB.h, 1, 1, 1);

		return hueColor.ToColor();
	}

	public void ApplyColor()
	{
	 	CurrentColor = CurrentColorHSB.ToColor();
        if (_colorMaterial != null)
        {
			_colorMaterial.color = GetOnlyCurrentColorWitoutBrightnes();
        }

		if (OnChangeColor != null)
			OnChangeColor(CurrentColor);
	}

	public  void UpdateSliders(Color color)
	{
		CurrentColorHSB = HSBColor.FromColor(color);

		_sliderHue.value = CurrentColorHSB.h;
		_sliderBrightnes.value = CurrentColorHSB.b;
		_sliderSaturation.value = CurrentColorHSB.s;
	}

	public static HSBColor FromColor (Color color)
	{
		HSBColor ret = new HSBColor (0f, 0f, 0f, color.a);
		
		float r = color.r;
		float g = color.g;
		float b = color.b;
		
		float max = Mathf.Max (r, Mathf.Max (g, b));
		
		// Black returns all zeros, which keeps the division by max further down from being by
		// zero.
		if (max <= 0) {
			return ret;
		}
		
		float min = Mathf.Min (r, Mathf.Min (g, b));
		float dif = max - min;
		
		// Worked case (1, 0.5, 0): max 1, min 0, dif 1. Neither g nor b is the max and b is not
		// above g, so h = 0.5 * 60 = 30. That becomes 30/360 ≈ 0.083, with s = 1 and b = 1.
		if (max > min) {
			if (g == max) {
				ret.h = (b - r) / dif * 60f + 120f;
			} else if (b == max) {
				ret.h = (r - g) / dif * 60f + 240f;
			} else if (b > g) {
				ret.h = (g - b) / dif * 60f + 360f;
			} else {
				ret.h = (g - b) / dif * 60f;
			}
			if (ret.h < 0) {
				ret.h = ret.h + 360f;
			}
		} else {
			ret.h = 0;
		}
		
		ret.h *= 1f / 360f;
		ret.s = (dif / max) * 1f;
		ret.b = max;

		return ret;
	}

}
