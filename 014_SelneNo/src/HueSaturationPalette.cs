/*
 * Hue/saturation adjustment layer that holds a HueSaturationSettings resource taken from the
 * resources at construction. Setters check their ranges: hue must lie in -180..180, and saturation
 * and lightness in -100..100. DrawArgbPixels rewrites the pixel array in place. Without colorize,
 * each pixel is shifted in HSL by the master values, then each non-empty colour band adjusts it
 * further according to the original pixel's hue. With colorize, each pixel's hue is replaced by a
 * fixed value before saturation and lightness are applied.
 */
using SelneNo;
using System;
using Newtonsoft.Json;

[JsonObject(memberSerialization: MemberSerialization.OptIn)]
[Tag]
internal sealed class HueSaturationPalette : ImageSourceBase
{
	[JsonProperty]
	private HueSaturationSettings hueResource;

	internal HueSaturationPalette(PsdHeader header, ResourceBase[] resources)
		: base(header, null, resources)
	{
		// Resources are stored before the search, which may dispose the object and throw.
		SetResources(resources);
		FindHueResource(resources);
	}

	/// <summary>
	/// Gets the HUE to add value.
	/// </summary>
	/// <returns>The HUE to add value.</returns>
	public short GetHue()
	{
		return hueResource.GetActiveHue();
	}

	/// <summary>
	/// Sets the HUE to add value.
	/// </summary>
	/// <param name="value">The HUE to add value.</param>
	public void SetHue(short value)
	{
		if (value < -180 || value > 180)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312973515));
		}
		hueResource.SetActiveHue(value);
	}

	/// <summary>
	/// Gets the saturation to add value.
	/// </summary>
	/// <returns>The saturation to add value.</returns>
	public short GetSaturation()
	{
		return hueResource.GetActiveSaturation();
	}

	/// <summary>
	/// Sets the saturation to add value.
	/// </summary>
	/// <param name="value">The saturation to add value.</param>
	public void SetSaturation(short value)
	{
		if (value < -100 || value > 100)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312973564));
		}
		hueResource.SetActiveSaturation(value);
	}

	/// <summary>
	/// Gets the lightness to add value.
	/// </summary>
	/// <returns>The lightness to add value.</returns>
	public short GetLightness()
	{
		return hueResource.GetActiveLightness();
	}

	/// <summary>
	/// Sets the lightness to add value.
	/// </summary>
	/// <param name="value">The lightness to add value.</param>
	public void SetLightness(short value)
	{
		if (value < -100 || value > 100)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312973480));
		}
		hueResource.SetActiveLightness(value);
	}

	/// <summary>
	/// Gets the Colorize flag.
	/// </summary>
	/// <returns>The Colorize flag.</returns>
	public bool GetColorize()
	{
		return hueResource.Colorize;
	}

	/// <summary>
	/// Sets the Colorize flag.
	/// </summary>
	/// <param name="value">The Colorize flag.</param>
	public void SetColorize(bool value)
	{
		hueResource.Colorize = value;
	}

	/// <summary>
	/// Gets the color range at the given index.
	/// </summary>
	/// <param name="index">The range index.</param>
	/// <returns>The color range.</returns>
	public ColorBand GetRange(int index)
	{
		return hueResource.Ranges[index];
	}

	/// <summary>
	///支持绘制色调通道。
	/// </summary>
	/// <param name="bounds">The rectangle to draw in.</param>
	/// <param name="bgraSource">The pixels to draw.</param>
	/// <param name="srcOffset">offset of source</param>
	/// <param name="destOffset">offset of destination</param>
	/// <returns>Modified bgra data, and the area to draw.</returns>
	internal override Pair<int[], Rectangle> DrawArgbPixels(Rectangle bounds, int[] bgraSource, Point srcOffset, Point destOffset)
	{
		SetRight(destOffset.X);
		SetLeft(srcOffset.X);
		SetTop(srcOffset.Y);
		SetBottom(destOffset.Y);
		// This is called before the loops below overwrite bgraSource in place.
		SaveArgb32Pixels(new Rectangle(0, 0, bounds.Width, bounds.Height), bgraSource);

		if (!GetColorize())
		{
			for (int index = 0; index < bgraSource.Length; index++)
			{
				int rgb = ColorAndSaturation(bgraSource[index], GetHue(), GetSaturation(), GetLightness());
				// The original pixel, not the shifted one, is passed as the source, so band
				// membership depends on the pixel's hue before the master shift.
				bgraSource[index] = GetColorInRangeSelectives(rgb, bgraSource[index]);
			}
		}
		else
		{
			for (int i = 0; i < bgraSource.Length; i++)
			{
				// The hue is set absolutely: -30 becomes 330. Saturation is remapped by (s-50)*2
				// with a floor of -100, so 25 gives -50, 0 gives -100 and 100 gives 100.
				bgraSource[i] = ColorAndSaturationUsingRgb(bgraSource[i], GetHue() + 360, Math.Max(-100, (GetSaturation() - 50) * 2), GetLightness());
			}
		}
		return new Pair<int[], Rectangle>(bgraSource, bounds);
	}

	private static void ColorToHsl(int color, out double hue, out double saturation, out double lightness)
	{
		// The byte casts keep the low 8 bits of each channel, and alpha is ignored.
		byte r = (byte)((color >> 16));
		byte g = (byte)((color >> 8));
		byte b = (byte)(color);
		ColorConverter.RgbToHsl(r, g, b, out hue, out saturation, out lightness);
	}

	/// <summary>
	/// Moves a channel toward maxValue for positive delta, or minValue for negative delta, by delta
	/// percent of that distance. Example: color 100, max 200, delta 50 gives 100 + 100*0.5 = 150.
	/// </summary>
	private static byte AdjustLightness(byte color, double delta, byte maxValue, byte minValue)
	{
		double num = delta / 100;
		byte sign;
		if (num > 0)
		{
			sign = (byte)(maxValue - color);
		}
		else
		{
			sign = (byte)(color - minValue);
		}
		return Convert.ToByte(Math.Max(minValue, Math.Min(maxValue, color + (sign * num))));
	}

	/// <summary>
	/// Moves a value toward 100 or 0 by delta percent of the remaining gap. Example: 40 with delta
	/// 50 gives 40 + 60*0.5 = 70. ColorAndSaturation applies this to lightness.
	/// </summary>
	private static byte ComputeCenterSaturation(double saturation, double delta)
	{
		double loSaturation;
		if (delta > 0)
		{
			loSaturation = 100 - saturation;
		}
		else
		{
			loSaturation = saturation;
		}

		double multiplier = delta / 100;
		loSaturation = Math.Min(100, Math.Max(0, saturation + (loSaturation * multiplier)));
		return Convert.ToByte(loSaturation);
	}

	private static double ComputeHighSaturation(double saturation, double delta)
	{
		// The change is proportional to the current saturation, and grows as |delta| nears 100.
		// Example: 50 with delta 50 gives 50 + (50/51)*50 ≈ 99. With delta -100 the result goes
		// negative and is clamped to 0.
		double value = saturation + ((saturation / (101 - Math.Abs(delta))) * delta);
		return Math.Min(100, Math.Max(0, value));
	}

	private int GetColorInRangeSelectives(int adjustedColor, int sourceColor)
	{
		double hue;
		double saturation;
		double lightness;
		double satAmount;
		int newInt = adjustedColor;

		ColorToHsl(sourceColor, out hue, out saturation, out lightness);

		for (int i = 0; i < hueResource.Ranges.Length; i++)
		{
			ColorBand range = hueResource.Ranges[i];
			// Bands with no hue, saturation or lightness change are skipped.
			if (range.Hue == 0 && range.Saturation == 0 && range.Lightness == 0)
			{
				continue;
			}

			bool valueInRange = range.IsInFirstBand(hue);
			if (valueInRange)
			{
				satAmount = Math.Max(0, Math.Min(1, range.GetBandPosition(hue)));
				bool isOverlapping = range.IsInSecondBand(hue);
				// Inside the second band the full adjustment applies. Otherwise it is scaled by
				// the band position, clamped to 0..1. Results feed into later bands, so
				// adjustments accumulate.
				if (isOverlapping)
				{
					newInt = AdjustLightnessAndHue(newInt, range.Hue, range.Saturation, range.Lightness);
				}
				else
				{
					newInt = AdjustLightnessAndHue(newInt, range.Hue * satAmount, range.Saturation * satAmount, range.Lightness * satAmount);
				}
			}
		}

		return newInt;
	}

	private int ColorAndSaturationUsingRgb(int oldColor, double hueToAdd, double saturationToAdd, double lightnessToAdd)
	{
		double outHue;
		double outSaturation;
		double outLightness;
		byte outR;
		byte outG;
		byte outB;

		ColorToHsl(oldColor, out outHue, out outSaturation, out outLightness);
		ColorConverter.HslToRgb(hueToAdd, outSaturation, outLightness, out outR, out outG, out outB);
		int newInt = ColorConverter.PackArgb(outR, outG, outB, (byte)(oldColor >> 24));

		return ColorAndSaturation(newInt, 0, saturationToAdd, lightnessToAdd);
	}

	private int ColorAndSaturation(int oldColor, double hueToAdd, double saturationToAdd, double lightnessToAdd)
	{
		double outHue;
		double outSaturation;
		double outLightness;
		byte outR;
		byte outG;
		byte outB;

		ColorToHsl(oldColor, out outHue, out outSaturation, out outLightness);

		// C# % keeps the sign, so 10 + -30 gives -20, which the check below turns into 340.
		double newHue = ((outHue + hueToAdd) % 360);
		double newSaturation = ComputeHighSaturation(outSaturation, saturationToAdd);
		byte newLightness = ComputeCenterSaturation(outLightness, lightnessToAdd);
		if (newHue < 0)
		{
			newHue = 360 + newHue;
		}

		ColorConverter.HslToRgb(newHue, newSaturation, newLightness, out outR, out outG, out outB);
		return ColorConverter.PackArgb(outR, outG, outB, (byte)(oldColor >> 24));
	}

	private int AdjustLightnessAndHue(int oldColor, double hueToAdd, double saturationToAdd, double lightnessToAdd)
	{
		double outHue;
		double outSaturation;
		double outLightness;
		ColorConverter.IntToArgb(oldColor, out byte red, out byte green, out byte blue, out byte alpha);

		// Lightness here moves each channel toward the pixel's own max or min channel. Hue and
		// saturation then change in HSL, and the lightness from the adjusted RGB is kept.
		byte max = Math.Max(blue, Math.Max(red, green));
		byte min = Math.Min(blue, Math.Min(red, green));
		red = AdjustLightness(red, lightnessToAdd, max, min);
		green = AdjustLightness(green, lightnessToAdd, max, min);
		blue = AdjustLightness(blue, lightnessToAdd, max, min);

		// Convert it to HSL.
		ColorConverter.RgbToHsl(red, green, blue, out outHue, out outSaturation, out outLightness);
		double newHue = ((outHue + hueToAdd) % 360);
		double newSaturation = ComputeHighSaturation(outSaturation, saturationToAdd);

		double newLightness = outLightness;
		if (newHue < 0)
		{
			newHue = 360 + newHue;
		}

		ColorConverter.HslToRgb(newHue, newSaturation, newLightness, out red, out green, out blue);
		return ColorConverter.PackArgb(red, green, blue, alpha);
	}

	private void FindHueResource(ResourceBase[] resources)
	{
		foreach (ResourceBase source in resources)
		{
			if (source is HueSaturationSettings)
			{
				// If several settings resources are present, the last one wins.
				hueResource = (HueSaturationSettings)source;
			}
		}

		if (hueResource == null)
		{
			Dispose();
			throw new ResourceException2(StringDecoder.DecodeString(312973399));
		}
	}
}
