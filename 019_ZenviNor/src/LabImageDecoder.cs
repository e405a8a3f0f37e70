/*
 * Decodes each pixel from the decompressor as a CIELAB triple, converts it to XYZ with the D65
 * white point, then to sRGB, and stores it as an opaque ARGB integer. The base RasterBitWriter
 * drives the work: OnRowStart resets the decompressor, OnSegmentWrite passes compressed blocks to
 * it, and WritePixels pulls decoded triples. LabToPelvilia leaves its result in the pelvilia field
 * for PelviliaToArgb, so the two must run back to back.
 */
using System;
using System.Collections.Generic;
using ZenviNor;

internal sealed class LabImageDecoder : RasterBitWriter
{
	private readonly IDecompressor decompressor;

	private double[] pelvilia;

	public LabImageDecoder(int width, int height, int bitsPerPixel, Rectangle bounds, IDecompressor decompressor) : base(width, height, bitsPerPixel, bounds)
	{
		this.decompressor = decompressor;
	}

	protected override void WritePixels(object destination, ref int index, IList<byte> data, int offset, int lineIndex, int count)
	{
		int[] pixels = (int[])destination;
		for (int i = 0; i < count; i++)
		{
			byte[] lab = decompressor.Decode(data, ref offset);
			// Rescales lightness from 0..255 to 0..100 with rounding: 255 gives 100 and 128 gives
			// 50.
			lab[0] = (byte)(0.5 + 100.0 * lab[0] / 255.0);
			sbyte[] signedLab = new sbyte[lab.Length];
			// Reinterprets the bytes as signed so a and b span -128..127; for example, 200 becomes
			// -56. Lightness is at most 100, so it is unchanged.
			Buffer.BlockCopy(lab, 0, signedLab, 0, lab.Length);
			int color = LabToArgb(signedLab[0], signedLab[1], signedLab[2]);
			pixels[index++] = color;
		}
	}

	protected override void OnRowStart()
	{
		decompressor.Reset();
	}

	protected override void OnSegmentWrite(IList<byte> data, int offset, int length, int count)
	{
		decompressor.CopyBlock(data, offset, length, count);
	}

	private int LabToArgb(double lightness, double a, double b)
	{
		LabToPelvilia(lightness, a, b);
		return PelviliaToArgb(this.pelvilia[0], this.pelvilia[1], this.pelvilia[2]);
	}

	private void LabToPelvilia(double lightness, double a, double b)
	{
		// This is the inverse CIELAB step: 0.008856 is the cube threshold and 0.1379... is 16/116
		// for the linear branch. For example, L 100, a 0, b 0 makes all three values 1, so the
		// result is the white point.
		double fy = (lightness + 16.0) / 116.0;
		double fx = a / 500.0 + fy;
		double fz = fy - b / 200.0;
		if (Math.Pow(fy, 3.0) > 0.008856)
		{
			fy = Math.Pow(fy, 3.0);
		}
		else
		{
			fy = (fy - 0.13793103448275862) / 7.787;
		}
		if (Math.Pow(fx, 3.0) > 0.008856)
		{
			fx = Math.Pow(fx, 3.0);
		}
		else
		{
			fx = (fx - 0.13793103448275862) / 7.787;
		}
		if (Math.Pow(fz, 3.0) > 0.008856)
		{
			fz = Math.Pow(fz, 3.0);
		}
		else
		{
			fz = (fz - 0.13793103448275862) / 7.787;
		}
		double x = 95.047 * fx;
		double y = 100.0 * fy;
		double z = 108.883 * fz;
		this.pelvilia = new double[3] { x, y, z };
	}

	private int PelviliaToArgb(double x, double y, double z)
	{
		double scaledX = x / 100.0;
		double scaledY = y / 100.0;
		double scaledZ = z / 100.0;
		// XYZ is scaled to 0..1 and passed through the linear sRGB matrix. The white point gives
		// about 1.0 in each channel, which becomes 255 white.
		double red = 3.2406 * scaledX + -1.5372 * scaledY + -0.4986 * scaledZ;
		double green = -0.9689 * scaledX + 1.8758 * scaledY + 0.0415 * scaledZ;
		double blue = 0.0557 * scaledX + -0.204 * scaledY + 1.057 * scaledZ;
		// Applies the sRGB transfer curve: exponent 1/2.4 above 0.0031308, and a linear slope of
		// 12.92 below it.
		if (red > 0.0031308)
		{
			red = 1.055 * Math.Pow(red, 0.4166666666666667) - 0.055;
		}
		else
		{
			red = 12.92 * red;
		}
		if (green > 0.0031308)
		{
			green = 1.055 * Math.Pow(green, 0.4166666666666667) - 0.055;
		}
		else
		{
			green = 12.92 * green;
		}
		if (blue > 0.0031308)
		{
			blue = 1.055 * Math.Pow(blue, 0.4166666666666667) - 0.055;
		}
		else
		{
			blue = 12.92 * blue;
		}
		double redByte = red * 255.0;
		double greenByte = green * 255.0;
		double blueByte = blue * 255.0;
		// Clamps each channel to 0..255. The int casts below truncate, so 254.9 becomes 254.
		if (redByte >= 255.0)
		{
			redByte = 255.0;
		}
		if (greenByte >= 255.0)
		{
			greenByte = 255.0;
		}
		if (blueByte >= 255.0)
		{
			blueByte = 255.0;
		}
		if (redByte < 0.0)
		{
			redByte = 0.0;
		}
		if (greenByte < 0.0)
		{
			greenByte = 0.0;
		}
		if (blueByte < 0.0)
		{
			blueByte = 0.0;
		}
		int redPart = (int)redByte << 16;
		int greenPart = (int)greenByte << 8;
		int bluePart = (int)blueByte;
		// -16777216 is 0xFF000000, which is full alpha, with red, green and blue in the lower
		// three bytes.
		return -16777216 | redPart | greenPart | bluePart;
	}
}
