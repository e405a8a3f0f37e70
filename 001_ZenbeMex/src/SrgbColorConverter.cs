/*
 * Converts colors between 0–255 sRGB channel bytes and linear-light values with the piecewise sRGB
 * curve; UnpackRgb and PackRgb run these per channel over a packed integer color, so unpacking and
 * then packing gives back each byte up to rounding.
 */
using System;

/// <summary>
/// Some color functions.
/// From http://www.w3.org/TR/WCAG20/ http://en.wikipedia.org/wiki/SRGB
/// </summary>
internal static class SrgbColorConverter
{
public static double ByteToLinear(int value)
{
    return SrgbToLinear(value / 255.0);
}

    public static int LinearToByte(double value)
    {
        return MathUtil.Round(LinearToSrgb(value) * 255.0);
    }

    public static double SrgbToLinear(double value)
    {
        if (value < 0.0)
            return 0.0;

        if (value <= 0.04045)
            return value/12.92;

        if (value <= 1)
            return Math.Pow((value + 0.055)/1.055, 2.4);

        return 1;
    }

	public static double LinearToSrgb(double value)
	{
		if (value < 0)
			return 0;

	    if (value <= 0.0031308)
	        return value*12.92;
	    
        if (value < 1)
            return 1.055 * Math.Pow(value, 1 / 2.4) - 0.055;

		return 1;
	}

    public static double[] UnpackRgb(ColorValue2 rgb)
    {
        int color = rgb.ToArgb();
        double[] rgbValues = new double[3];
        // Walks from the lowest byte up, so blue lands at index 2 and red at index 0; any alpha
        // byte is dropped.
        for (int i = 2; i >= 0; i--)
        {
            rgbValues[i] = ByteToLinear(color & 0xff);
            color = color >> 8;
        }

        return rgbValues;
    }

	public static ColorValue2 PackRgb(double[] values)
	{
		// Seeding with 0xff leaves it as the top byte after three values are shifted in, which
		// gives an opaque color.
		int rgb = 0xff;
		foreach (double value in values)
		{
			rgb <<= 8;
			rgb |= LinearToByte(value);
		}

		return new ColorValue2(rgb);
	}
}
