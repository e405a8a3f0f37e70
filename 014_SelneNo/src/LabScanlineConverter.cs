/*
 * Turns packed Lab pixels into opaque 32-bit ARGB integers. WritePixels rescales each pixel's
 * lightness byte and reinterprets the two following bytes as signed. LabToArgb then runs the
 * inverse Lab formulas into the pelvilia field, and PelviliaToArgb turns those values into
 * gamma-encoded, clamped RGB. pelvilia carries state between the two steps, so LabToPelvilia must
 * run right before PelviliaToArgb.
 */
using System;
using SelneNo;

internal class LabScanlineConverter : BitPackedPixelWriter
{
	protected readonly int bytesPerPixel;

	private double[] pelvilia;

	public LabScanlineConverter(int bitsPerPixel, int width, int height, Rectangle bounds)
		: base(bitsPerPixel, width, height, bounds)
	{
		// Integer division: 24 bits per pixel give a stride of 3 bytes.
		bytesPerPixel = bitsPerPixel / 8;
	}

	protected override void WritePixels(object destination, ref int destinationIndex, byte[] source, int sourceOffset, int line, int count)
	{
		int[] pixels = (int[])destination;
		for (int i = 0; i < count; i++)
		{
			// Maps the lightness byte from 0..255 to 0..100 with rounding and writes it back into
			// source, so the caller's buffer is changed. For example, 255 becomes 100 and 128
			// becomes 50.
			source[sourceOffset] = (byte)(0.5 + (double)(100 * source[sourceOffset]) / 255.0);
			sbyte[] lab = new sbyte[3];
			// Copies the three bytes as sbyte, so the second and third values run from -128 to
			// 127.
			Buffer.BlockCopy(new byte[3] { source[sourceOffset], source[sourceOffset + 1], source[sourceOffset + 2] }, 0, lab, 0, 3);
			int argb = LabToArgb(lab[0], lab[1], lab[2]);
			pixels[destinationIndex++] = argb;
			sourceOffset += bytesPerPixel;
		}
	}

	protected virtual int LabToArgb(double lightness, double greenRed, double blueYellow)
	{
		LabToPelvilia(lightness, greenRed, blueYellow);
		return PelviliaToArgb(pelvilia[0], pelvilia[1], pelvilia[2]);
	}

	private void LabToPelvilia(double lightness, double greenRed, double blueYellow)
	{
		// Example: L 100 with the other two inputs at 0 gives fy, fx and fz of 1, whose cubes
		// exceed 0.008856, so the results are 95.047, 100 and 108.883.
		double fy = (lightness + 16.0) / 116.0;
		double fx = greenRed / 500.0 + fy;
		double fz = fy - blueYellow / 200.0;
		fy = ((!(Math.Pow(fy, 3.0) > 0.008856)) ? ((fy - 16.0 / 116.0) / 7.787) : Math.Pow(fy, 3.0));
		fx = ((!(Math.Pow(fx, 3.0) > 0.008856)) ? ((fx - 16.0 / 116.0) / 7.787) : Math.Pow(fx, 3.0));
		fz = ((!(Math.Pow(fz, 3.0) > 0.008856)) ? ((fz - 16.0 / 116.0) / 7.787) : Math.Pow(fz, 3.0));
		double x = fx * 95.047;
		double y = fy * 100.0;
		double z = fz * 108.883;
		pelvilia = new double[3] { x, y, z };
	}

	private int PelviliaToArgb(double x, double y, double z)
	{
		double varX = x / 100.0;
		double varY = y / 100.0;
		double varZ = z / 100.0;
		double green;
		double red;
		double blue;
		red = 3.2406 * varX + -1.5372 * varY + -0.4986 * varZ;
		green = -0.9689 * varX + 1.8758 * varY + 0.0415 * varZ;
		blue = 0.0557 * varX + -0.204 * varY + 1.057 * varZ;
		// 0.41666... is 1/2.4; values at or below 0.0031308 take the linear 12.92 branch instead.
		red = ((!(red > 0.0031308)) ? (12.92 * red) : (1.055 * Math.Pow(red, 0.41666666666666669) - 0.055));
		green = ((!(green > 0.0031308)) ? (12.92 * green) : (1.055 * Math.Pow(green, 0.41666666666666669) - 0.055));
		blue = ((!(blue > 0.0031308)) ? (12.92 * blue) : (1.055 * Math.Pow(blue, 0.41666666666666669) - 0.055));
		// Each channel is clamped to 0..255 and then truncated, not rounded, by the int cast. The
		// Lab input 100, 0, 0 comes out close to 255 in all three channels.
		double red255 = red * 255.0;
		double green255 = green * 255.0;
		double blue255 = blue * 255.0;
		if (red255 >= 255.0)
		{
			red255 = 255.0;
		}
		if (green255 >= 255.0)
		{
			green255 = 255.0;
		}
		if (blue255 >= 255.0)
		{
			blue255 = 255.0;
		}
		if (red255 < 0.0)
		{
			red255 = 0.0;
		}
		if (green255 < 0.0)
		{
			green255 = 0.0;
		}
		if (blue255 < 0.0)
		{
			blue255 = 0.0;
		}
		int redBits = (int)red255 << 16;
		int greenBits = (int)green255 << 8;
		int blueBits = (int)blue255;
		// Alpha is forced to 0xFF, and red, green and blue fill bits 16-23, 8-15 and 0-7.
		return unchecked((int)0xFF000000u) | redBits | greenBits | blueBits;
	}
}
