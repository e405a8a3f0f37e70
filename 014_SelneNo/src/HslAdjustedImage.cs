/*
 * Applies a hue, saturation and lightness adjustment to ARGB pixels as a PSD layer, configured by
 * the last ColorProfileBlock2 among the constructor's headers; without one, it disposes itself and
 * throws. ReadPixelRegion sets the region bounds, hands the pixels to SaveArgb32Pixels, then
 * rewrites that array in place. Normally AdjustHsl applies the master shift and ApplyCurves the
 * per-range entries; with UseAlternate set, Colorize recolours every pixel instead.
 */
using System;
using SelneNo;

internal sealed class HslAdjustedImage : PsdImageBase
{
	private ColorProfileBlock2 settings;

	private HslAdjustedImage()
	{
	}

	internal HslAdjustedImage(PsdHeader core, ImageHeaderBase[] filters)
		: base(core, null, filters)
	{
		SetResources(filters);
		FindSettings(filters);
	}

	public short GetHue()
	{
		return settings.GetLevel1();
	}

	public void SetHue(short value)
	{
		// Hue accepts -180 to 180 inclusive; saturation and lightness below accept -100 to 100.
		if (value < -180 || value > 180)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522713198));
		}
		settings.SetLevel1(value);
	}

	public short GetSaturation()
	{
		return settings.GetLevel2();
	}

	public void SetSaturation(short value)
	{
		if (value < -100 || value > 100)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522713149));
		}
		settings.SetLevel2(value);
	}

	public short GetLightness()
	{
		return settings.GetLevel3();
	}

	public void SetLightness(short value)
	{
		if (value < -100 || value > 100)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522713097));
		}
		settings.SetLevel3(value);
	}

	public bool IsEnabled()
	{
		return settings.UseAlternate;
	}

	public void SetEnabled(bool value)
	{
		settings.UseAlternate = value;
	}

	public dlb GetCurve(int index)
	{
		return settings.Entries[index];
	}

	internal override Pair2<int[], Rectangle> ReadPixelRegion(Rectangle rect, int[] argbArray, Point offs, Point totalOffs)
	{
		SetRight(totalOffs.X);
		SetLeft(offs.X);
		SetTop(offs.Y);
		SetBottom(totalOffs.Y);
		SaveArgb32Pixels(new Rectangle(0, 0, rect.Width, rect.Height), argbArray);
		if (!IsEnabled())
		{
			for (int i = 0; i < argbArray.Length; i++)
			{
				int hue = AdjustHsl(argbArray[i], GetHue(), GetSaturation(), GetLightness());
				argbArray[i] = ApplyCurves(hue, argbArray[i]);
			}
		}
		else
		{
			for (int j = 0; j < argbArray.Length; j++)
			{
				// Colorize gets hue + 360, and saturation as (s - 50) * 2 floored at -100: 75
				// gives 50, 100 gives 100, and 0 or below gives -100.
				argbArray[j] = Colorize(argbArray[j], GetHue() + 360, Math.Max(-100, (GetSaturation() - 50) * 2), GetLightness());
			}
		}
		return new Pair2<int[], Rectangle>(argbArray, rect);
	}

	/// <summary>
	/// Alpha is ignored; red, green and blue come from bits 16-23, 8-15 and 0-7.
	/// </summary>
	private static void ToHsl(int argb, out double hue, out double saturation, out double brightness)
	{
		byte r = (byte)(argb >> 16);
		byte g = (byte)(argb >> 8);
		byte b = (byte)argb;
		ColorConverter.RgbToHsl(r, g, b, out hue, out saturation, out brightness);
	}

	private static byte AdjustChannel(byte val, double p, byte max, byte min)
	{
		// Moves val toward max for positive p, or toward min for negative p, by p percent of the
		// gap: val 100, min 20, max 200 gives 150 at p 50 and 60 at p -50.
		double num = p / 100.0;
		byte b;
		if (num > 0.0)
		{
			b = (byte)(max - val);
		}
		else
		{
			b = (byte)(val - min);
		}
		return Convert.ToByte(Math.Max((double)min, Math.Min((double)max, (double)val + (double)b * num)));
	}

	private static byte AdjustLightness(double sat, double p)
	{
		double num;
		// Same rule on a 0-100 value: 40 gives 70 at p 50 and 20 at p -50.
		if (p > 0.0)
		{
			num = 100.0 - sat;
		}
		else
		{
			num = sat;
		}
		double d = p / 100.0;
		num = Math.Min(100.0, Math.Max(0.0, sat + num * d));
		return Convert.ToByte(num);
	}

	private static double AdjustSaturation(double satVal, double p)
	{
		// Saturation 50 at p 50 becomes about 99; p of ±100 drives any nonzero value to 100 or 0
		// after clamping.
		double num = satVal + satVal / (101.0 - Math.Abs(p)) * p;
		return Math.Min(100.0, Math.Max(0.0, num));
	}

	private int ApplyCurves(int hue, int argb)
	{
		dlb curve;
		int result = hue;
		// Entries are picked by the original pixel's hue, but they apply to result, which already
		// carries the master shift.
		ToHsl(argb, out var hue2, out var saturation, out var brightness);
		for (int i = 0; i < settings.Entries.Length; i++)
		{
			curve = settings.Entries[i];
			if (curve.arzc() == 0.0 && curve.arze() == 0.0 && curve.arzg() == 0.0)
			{
				continue;
			}
			if (curve.arzq(hue2))
			{
				double num = Math.Max(0.0, Math.Min(1.0, curve.arzs(hue2)));
				// When arzr is true the full amounts apply; otherwise they are scaled by
				// arzs(hue2) clamped to 0-1.
				if (curve.arzr(hue2))
				{
					result = AdjustRange(result, curve.arzc(), curve.arze(), curve.arzg());
				}
				else
				{
					result = AdjustRange(result, curve.arzc() * num, curve.arze() * num, curve.arzg() * num);
				}
			}
		}
		return result;
	}

	private int Colorize(int argb, double deltaHue, double deltaSat, double deltaBr)
	{
		byte result;
		byte result2;
		byte result3;
		ToHsl(argb, out var hue, out var saturation, out var brightness);
		ColorConverter.HslToRgb(deltaHue, saturation, brightness, out result, out result2, out result3);
		int val = ColorConverter.PackArgb(result, result2, result3, (byte)(argb >> 24));
		return AdjustHsl(val, 0.0, deltaSat, deltaBr);
	}

	private int AdjustHsl(int argb, double deltaHue, double deltaSat, double deltaBr)
	{
		byte result;
		byte result2;
		byte result3;
		ToHsl(argb, out var hue, out var saturation, out var brightness);
		// Hue wraps into 0-360: 10 shifted by -30 gives -20, then 340.
		double num = (hue + deltaHue) % 360.0;
		double num2 = AdjustSaturation(saturation, deltaSat);
		byte v = AdjustLightness(brightness, deltaBr);
		if (num < 0.0)
		{
			num = 360.0 + num;
		}
		ColorConverter.HslToRgb(num, num2, v, out result, out result2, out result3);
		return ColorConverter.PackArgb(result, result2, result3, (byte)(argb >> 24));
	}

	private int AdjustRange(int argb, double deltaHue, double deltaSat, double deltaBr)
	{
		ColorConverter.UnpackArgb(argb, out var a, out var a2, out var a3, out var a4);
		// Each channel moves toward the pixel's largest channel for positive deltaBr, or its
		// smallest for negative; hue and saturation then shift with the resulting lightness kept.
		byte b = Math.Max(a3, Math.Max(a, a2));
		byte b2 = Math.Min(a3, Math.Min(a, a2));
		a = AdjustChannel(a, deltaBr, b, b2);
		a2 = AdjustChannel(a2, deltaBr, b, b2);
		a3 = AdjustChannel(a3, deltaBr, b, b2);
		ColorConverter.RgbToHsl(a, a2, a3, out var hue, out var saturation, out var brightness);
		double num = (hue + deltaHue) % 360.0;
		double sat = AdjustSaturation(saturation, deltaSat);
		double v = brightness;
		if (num < 0.0)
		{
			num = 360.0 + num;
		}
		ColorConverter.HslToRgb(num, sat, v, out var a5, out var a6, out var a7);
		return ColorConverter.PackArgb(a5, a6, a7, a4);
	}

	private void FindSettings(ImageHeaderBase[] filters)
	{
		// A later matching header replaces an earlier one.
		foreach (ImageHeaderBase header in filters)
		{
			if (header is ColorProfileBlock2)
			{
				settings = (ColorProfileBlock2)header;
			}
		}
		if (settings == null)
		{
			Dispose();
			throw new PsdFormatException2(StringTable.GetString(1522713306));
		}
	}
}
