/*
 * Applies brightness, contrast and gamma, read as X, Y and Z of a PackedPoint3 taken from the
 * constructor's options, to packed ARGB pixels. If no option is a PackedPoint3, the constructor
 * disposes the object and throws FormatException. ApplyCorrection unpacks each pixel in place and
 * runs its first three unpacked channels through a brightness pre-correction, the contrast curve
 * and the gamma curve, in that order. The fourth channel keeps its value.
 */
using System;
using ZenviNor;

[StringValue]
internal sealed class PaletteAdjuster : PaletteImage
{
	private double m_f2 = 0;
	private PackedPoint3 adjuster;

	internal PaletteAdjuster(PsdHeader image, ChunkDescriptor[] options) : base(image, null, options)
	{
		ApplyOptions(options);
		InitializeAdjuster(options);
	}

	public float GetBrightness()
	{
		return adjuster.GetX();
	}

	public void SetBrightness(float value)
	{
		if (value < -20.0f || value > 20.0f)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923668912));
        }

		adjuster.SetX(value);
	}

	public float GetContrast()
	{
		return adjuster.GetY();
	}

	public void SetContrast(float value)
	{
        if (value < -0.5f || value > 0.5f)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923668963));
        }

		adjuster.SetY(value);
	}

	public float GetGamma()
	{
		return adjuster.GetZ();
	}

	public void SetGamma(float value)
	{
        // The lower bound stays above zero, so the 1 / gamma exponent in gammaCorrect stays
        // finite.
        if (value < 0.01f || value > 9.99f)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923668514));
        }

		adjuster.SetZ(value);
	}

	internal override Pair5<int[], Rectangle> ApplyCorrection(Rectangle boundary, int[] argbData, Point topLeft, Point bottomRight)
	{
		for (int i = 0; i < argbData.Length; i++)
		{
			byte[] rgba = new byte[4];
			ColorConverter2.UnpackArgb(argbData[i], out rgba[0], out rgba[1], out rgba[2], out rgba[3]);
			double gamma = passedInGamma();
			// The base is 1.2 for brightness at or above zero, otherwise 1.162. With brightness 1
			// the exponent is 0, so m_f2 = e ≈ 2.718, and preCorrectWithGamma turns 100 into 100 +
			// 100 / 2.718 ≈ 136.8, stored as 137.
			m_f2 = Math.E / Math.Pow(gamma, GetBrightness() - 1);
			for (int j = 0; j < 3; j++)
			{
				byte gc = preCorrectWithGamma(rgba[j]);
				byte wu = adjustContrast(gc);
				rgba[j] = gammaCorrect(wu);
			}

			argbData[i] = ColorConverter2.PackArgb(rgba[0], rgba[1], rgba[2], rgba[3]);
		}

		return new Pair5<int[], Rectangle>(argbData, boundary);
	}

	private byte gammaCorrect(byte rgb)
	{
		// Gamma 1 leaves values unchanged. With gamma 2, an input of 64 gives 255 * sqrt(64 / 255)
		// + 0.5 ≈ 128.25, truncated to 128.
		int temp = (int)((255 * Math.Pow(rgb / 255.0, 1.0 / GetGamma())) + 0.5);
		return (byte)Math.Min(255, temp);
	}

	private double passedInGamma()
	{
		double gamma;
		if (GetBrightness() >= 0)
		{
			gamma = 1.2;
		}
		else
		{
			gamma = 1.162;
		}

		return gamma;
	}

	private byte adjustContrast(byte rgb)
	{
		float cF = Math.Abs(GetContrast());
		// Negative contrast is mirrored as 0.5 - |c|, so -0.5 gives 0. Near-zero factors return
		// the input unchanged before Math.Log is reached.
		if (GetContrast() < 0)
		{
			cF = 0.5f - cF;
		}

		const double Threshold = 0.00001;
		if (cF < Threshold)
		{
			return rgb;
		}

		double d1 = (Math.Sqrt(cF) + 0.029) * 255.0;

		if (GetContrast() < 0)
		{
			d1 = d1 + rgb - 255;
		}

		// With contrast 0.25, d1 = (0.5 + 0.029) * 255 ≈ 134.9 and f1 ≈ 0.002536, so an input of
		// 100 maps to about 160.3, clamped and rounded to 160.
		double f1 = 0.00166388 - (0.000629144 * Math.Log(cF));

		double value = d1 +
			(rgb * rgb * f1);

		return Convert.ToByte(Math.Max(0, Math.Min(255, value)));
	}

	private byte preCorrectWithGamma(byte rgb)
	{
		if (m_f2 == 0)
		{
			return rgb;
		}

		const double Min = 0; // RGB values limitation
		const double Max = 255; // RGB values limitation
		return Convert.ToByte(Math.Max(Min, Math.Min(Max, rgb + (rgb / m_f2 * GetBrightness()))));
	}

	private void InitializeAdjuster(ChunkDescriptor[] options)
	{
		// If several options are PackedPoint3, the last one is kept.
		foreach (ChunkDescriptor option in options)
		{
			if (option is PackedPoint3)
			{
				adjuster = (PackedPoint3)option;
			}
		}

		if (adjuster == null)
		{
			Dispose();
			throw new FormatException(ResourceStrings2.GetString(-923668636));
		}
	}
}
