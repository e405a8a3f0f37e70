/*
 * Applies a color balance with nine settings: cyan-red, magenta-green and yellow-blue shifts for
 * shadows, midtones and highlights. Each setting is limited to -100..100 and stored in the
 * ColorBalanceSettings found among the constructor's items. ApplyColorBalance turns the settings
 * into a shadow offset, a range and a gamma shift for each channel, then maps every pixel channel
 * through ApplyGamma. The GetEnabled flag chooses between two ways of deriving those values. The
 * file also holds row converters for 5-bit RGB to RGB, palette-index packing and table-driven
 * three-byte conversion.
 */
using System;
using ZenviNor;

[MarkedCode]
internal sealed partial class ColorBalanceFilter : ColorBalanceBase
{
	internal ColorBalanceFilter(ImageSource source, ColorItem[] items)
		: base(source, null, items)
	{
		bkyn(items);
		// InitializeSettings must find a ColorBalanceSettings here, because every getter and
		// setter goes through bfow.
		InitializeSettings(items);
	}

	public bool GetEnabled()
	{
		bool result = bfow.dczr();
		return result;
	}

	public void SetEnabled(bool value)
	{
		bfow.dczs(value);
	}

	public short GetShadowsCyanRed()
	{
		short result = bfow.dczt();
		return result;
	}

	public void SetShadowsCyanRed(short value)
	{
		// Each of the nine setters rejects values outside -100..100 with
		// ArgumentOutOfRangeException before storing.
		if (value < -100 || value > 100)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(-933795962));
		}
		bfow.dczu(value);
	}

	public short GetShadowsMagentaGreen()
	{
		short result = bfow.dczv();
		return result;
	}

	public void SetShadowsMagentaGreen(short value)
	{
		if (value < -100 || value > 100)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(-933796288));
		}
		bfow.dczw(value);
	}

	public short GetShadowsYellowBlue()
	{
		short result = bfow.dczx();
		return result;
	}

	public void SetShadowsYellowBlue(short value)
	{
		if (value < -100 || value > 100)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(-933796327));
		}
		bfow.dczy(value);
	}

	public short GetMidtonesCyanRed()
	{
		short result = bfow.dczz();
		return result;
	}

	public void SetMidtonesCyanRed(short value)
	{
		if (value < -100 || value > 100)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(-933796140));
		}
		bfow.ddaa(value);
	}

	public short GetMidtonesMagentaGreen()
	{
		short result = bfow.ddab();
		return result;
	}

	public void SetMidtonesMagentaGreen(short value)
	{
		if (value < -100 || value > 100)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(-933796207));
		}
		bfow.ddac(value);
	}

	public short GetMidtonesYellowBlue()
	{
		short result = bfow.ddad();
		return result;
	}

	public void SetMidtonesYellowBlue(short value)
	{
		if (value < -100 || value > 100)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(-933796567));
		}
		bfow.ddae(value);
	}

	public short GetHighlightsCyanRed()
	{
		short result = bfow.ddaf();
		return result;
	}

	public void SetHighlightsCyanRed(short value)
	{
		if (value < -100 || value > 100)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(-933796377));
		}
		bfow.ddag(value);
	}

	public short GetHighlightsMagentaGreen()
	{
		short result = bfow.ddah();
		return result;
	}

	public void SetHighlightsMagentaGreen(short value)
	{
		if (value < -100 || value > 100)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(-933796446));
		}
		bfow.ddai(value);
	}

	public short GetHighlightsYellowBlue()
	{
		short result = bfow.ddaj();
		return result;
	}

	public void SetHighlightsYellowBlue(short value)
	{
		if (value < -100 || value > 100)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(-933796748));
		}
		bfow.ddak(value);
	}

	internal override ProcessResult<int[], Rectangle> ApplyToPixels(Rectangle bounds, int[] pixels, Point start, Point end)
	{
		bkzg(end.X);
		bkzc(start.X);
		bkza(start.Y);
		bkze(end.Y);
		// Unlike the channel processor, this call gets a rectangle at the origin with the size of
		// bounds.
		__n2d922a9ab51ab5a314decd65(new Rectangle(0, 0, bounds.Width, bounds.Height), pixels);
		ApplyColorBalance(pixels);
		return new ProcessResult<int[], Rectangle>(pixels, bounds);
	}

	internal void ApplyColorBalance(int[] pixels)
	{
		double shadowsCyanRed = GetShadowsCyanRed();
		double midtonesCyanRed = GetMidtonesCyanRed();
		double highlightsCyanRed = GetHighlightsCyanRed();
		double shadowsMagentaGreen = GetShadowsMagentaGreen();
		double midtonesMagentaGreen = GetMidtonesMagentaGreen();
		double highlightsMagentaGreen = GetHighlightsMagentaGreen();
		double shadowsYellowBlue = GetShadowsYellowBlue();
		double midtonesYellowBlue = GetMidtonesYellowBlue();
		double highlightsYellowBlue = GetHighlightsYellowBlue();
		// These defaults matter only when the flag is false: that branch leaves the shadow values
		// as the raw shadow settings, which the mapping then uses.
		double shadowRed = shadowsCyanRed;
		double shadowGreen = shadowsMagentaGreen;
		double shadowBlue = shadowsYellowBlue;
		double gammaRed;
		double gammaGreen;
		double gammaBlue;
		double rangeRed;
		double rangeGreen;
		double rangeBlue;
		ChannelMapping<byte, double, double> mapping;
		if (GetEnabled())
		{
			// With the flag set, midtone settings become gamma shifts. Shadow and highlight
			// settings become non-negative offsets relative to the largest and smallest of the
			// three, and each range is what is left of 255 after both offsets.
			ComputeMidtoneOffsets(midtonesCyanRed, midtonesMagentaGreen, midtonesYellowBlue, out gammaRed, out gammaGreen, out gammaBlue);
			ComputeShadowOffsets(shadowsCyanRed, shadowsMagentaGreen, shadowsYellowBlue, out shadowRed, out shadowGreen, out shadowBlue);
			ComputeHighlightOffsets(highlightsCyanRed, highlightsMagentaGreen, highlightsYellowBlue, out var highlightRed, out var highlightGreen, out var highlightBlue);
			rangeRed = ComputeRange(ref shadowRed, highlightRed);
			rangeGreen = ComputeRange(ref shadowGreen, highlightGreen);
			rangeBlue = ComputeRange(ref shadowBlue, highlightBlue);
			// Subtracting may go below zero; ApplyGamma treats negative values as 0.
			mapping = (byte value, double offset) => value - offset;
		}
		else
		{
			// With the flag clear, the gamma shift blends all three settings, and the range
			// shrinks only for positive highlights and negative shadows.
			gammaRed = ComputeGammaShift(shadowsCyanRed, midtonesCyanRed, highlightsCyanRed);
			gammaGreen = ComputeGammaShift(shadowsMagentaGreen, midtonesMagentaGreen, highlightsMagentaGreen);
			gammaBlue = ComputeGammaShift(shadowsYellowBlue, midtonesYellowBlue, highlightsYellowBlue);
			rangeRed = ComputeRangeLimit(shadowsCyanRed, highlightsCyanRed);
			rangeGreen = ComputeRangeLimit(shadowsMagentaGreen, highlightsMagentaGreen);
			rangeBlue = ComputeRangeLimit(shadowsYellowBlue, highlightsYellowBlue);
			// Only a negative shadow setting darkens, by adding it and stopping at 0; a zero or
			// positive setting leaves the byte unchanged.
			mapping = (byte value, double offset) => (offset < 0.0) ? Math.Max((double)(int)value + offset, 0.0) : ((double)(int)value);
		}
		for (int i = 0; i < pixels.Length; i++)
		{
			CmykConverter.chft(pixels[i], out byte red, out byte green, out byte blue, out byte alpha);
			// Alpha is kept, and each channel uses its own offset, gamma and range.
			byte newRed = ApplyGamma(mapping(red, shadowRed), gammaRed, rangeRed);
			byte newGreen = ApplyGamma(mapping(green, shadowGreen), gammaGreen, rangeGreen);
			byte newBlue = ApplyGamma(mapping(blue, shadowBlue), gammaBlue, rangeBlue);
			pixels[i] = CmykConverter.chga(newRed, newGreen, newBlue, alpha);
		}
	}

	private static double ComputeRange(ref double shadow, double highlight)
	{
		// The range is 255 minus both offsets, floored at 1 by lowering shadow. For example,
		// shadow 200 and highlight 100 give -45, so shadow becomes 154 and the range 1. This keeps
		// ApplyGamma from dividing by zero or by a negative range.
		double result = 255.0 - shadow - highlight;
		if (result < 1.0)
		{
			shadow = 255.0 - highlight - 1.0;
			result = 1.0;
		}
		return result;
	}

	private static void ComputeMidtoneOffsets(double first, double second, double third, out double firstOffset, out double secondOffset, out double thirdOffset)
	{
		// Each value equal to the maximum gets half the spread; the others are shifted down by
		// half the spread relative to the minimum. For example, (30, 10, -20) gives a half of 25
		// and offsets of 25, 5 and -25. Equal inputs give all zeros.
		double min = Math.Min(first, Math.Min(second, third));
		double max = Math.Max(first, Math.Max(second, third));
		double half = (max - min) / 2.0;
		bool firstIsMax = Math.Abs(first - max) < 1E-06;
		bool secondIsMax = Math.Abs(second - max) < 1E-06;
		bool thirdIsMax = Math.Abs(third - max) < 1E-06;
		firstOffset = (firstIsMax ? half : (first - half - min));
		secondOffset = (secondIsMax ? half : (second - half - min));
		thirdOffset = (thirdIsMax ? half : (third - half - min));
	}

	private static void ComputeShadowOffsets(double first, double second, double third, out double firstOffset, out double secondOffset, out double thirdOffset)
	{
		// Offsets are distances below the largest value, so the largest gets 0 and none is
		// negative; e.g. (20, -10, 5) gives 0, 30 and 15.
		double max = Math.Max(first, Math.Max(second, third));
		firstOffset = max - first;
		secondOffset = max - second;
		thirdOffset = max - third;
	}

	private static void ComputeHighlightOffsets(double first, double second, double third, out double firstOffset, out double secondOffset, out double thirdOffset)
	{
		// Offsets are distances above the smallest value; e.g. (20, -10, 5) gives 30, 0 and 15.
		double min = Math.Min(first, Math.Min(second, third));
		firstOffset = first - min;
		secondOffset = second - min;
		thirdOffset = third - min;
	}

	private static byte ApplyGamma(double value, double gammaShift, double range)
	{
		// A shift of 0 gives gamma 1, a linear stretch of 0..range onto 0..255; a shift of 100
		// gives gamma 2, a square root. For example, value 64 with range 255 and shift 100 gives
		// sqrt(64/255) * 255 ≈ 127.7, which is cast to 127. Values above range exceed 255 and are
		// clamped.
		double gamma = Math.Pow(2.0, gammaShift / 100.0);
		double scaled = Math.Pow(Math.Max(value, 0.0) / range, 1.0 / gamma) * 255.0;
		return (byte)Clamp(scaled, 0.0, 255.0);
	}

	private static double ComputeRangeLimit(double shadow, double highlight)
	{
		double limit = 255.0;
		// Only a positive highlight and a negative shadow reduce the limit; e.g. shadow -20 and
		// highlight 30 give 205.
		if (highlight > 0.0)
		{
			limit -= highlight;
		}
		if (shadow < 0.0)
		{
			limit += shadow;
		}
		double result = limit;
		return result;
	}

	private static double ComputeGammaShift(double shadow, double midtone, double highlight)
	{
		// For example, shadow 20, midtone 10 and highlight -40 give 10 + 10 - 20 = 0.
		double result = shadow / 2.0 + midtone + highlight / 2.0;
		return result;
	}

	private static double Clamp(double value, double min, double max)
	{
		double result = ((value < min) ? min : ((value > max) ? max : value));
		return result;
	}

	private void InitializeSettings(ColorItem[] items)
	{
		// The loop does not stop at a match, so the last ColorBalanceSettings in items wins.
		foreach (ColorItem item in items)
		{
			if (item is ColorBalanceSettings)
			{
				bfow = (ColorBalanceSettings)item;
			}
		}
		// With no settings found, the object is disposed before the exception is thrown.
		if (bfow == null)
		{
			Dispose();
			throw new ColorModeException(StringTable.GetString(-933796852));
		}
	}
}
internal sealed class Rgb555RgbDecoder : PixelConverterBase
{
	protected override void ConvertRgb555ToRgb(byte[] input, int inputOffset, int inputLength, int width, int height, byte[] output, int outputOffset, int outputStride)
	{
		for (int row = 0; row < height; row++)
		{
			int rowStart = inputOffset + ctpw * row;
			int outputIndex = row * outputStride + outputOffset;
			int byteOffset = 0;
			for (int column = 0; column < width; column++)
			{
				// Same five-bit decode as the other decoders, written as red, green, blue, three
				// bytes per pixel.
				int pixel = (input[rowStart + byteOffset] | (input[rowStart + byteOffset + 1] << 8)) & 0xFFFF;
				byte red = (byte)(8.225806451612904 * (double)((pixel & 0x7C00) >> 10) + 0.5);
				byte green = (byte)(8.225806451612904 * (double)((pixel & 0x3E0) >> 5) + 0.5);
				byte blue = (byte)(8.225806451612904 * (double)(pixel & 0x1F) + 0.5);
				output[outputIndex++] = red;
				output[outputIndex++] = green;
				output[outputIndex++] = blue;
				byteOffset += 2;
			}
		}
	}
}
internal sealed class PaletteIndexWriter : IndexedRowConverterBase
{
	protected override void PackPaletteIndicesReversed(byte[] input, int inputOffset, int inputLength, int width, int height, byte[] output, int outputOffset, int outputStride, int startShift)
	{
		for (int row = 0; row < height; row++)
		{
			int rowStart = inputOffset + ctpw * row;
			int outputIndex = row * outputStride + outputOffset;
			int shift = startShift;
			for (int column = 0; column < width; column++)
			{
				// Pixels are aqwb bytes apart. Four bytes form a little-endian ARGB value with the
				// fourth byte as alpha, unlike PaletteIndexPacker, which forces alpha to opaque.
				int index = column * aqwb + rowStart;
				int first = input[index++];
				int second = input[index++];
				int third = input[index++];
				int fourth = input[index];
				int argb = fourth << 24 | (third << 16) | (second << 8) | first;
				int nearestColorIndex = IndexedPalette.GetNearestColorIndex(argb);
				// Indices above aqvx fall back to ctqg. Packing then uses the same high-bits-first
				// scheme, stepping by ctps, restarting at aqvz and flushing at the end of each
				// row.
				if (nearestColorIndex > aqvx)
				{
					nearestColorIndex = ctqg;
				}
				byte bits = (byte)(nearestColorIndex << shift);
				bfwg |= bits;
				shift -= ctps;
				if (shift < 0 || column + 1 == width)
				{
					shift = aqvz;
					output[outputIndex++] = bfwg;
					bfwg = 0;
				}
			}
		}
	}
}
internal sealed class LookupTableColorConverter : LookupConverterBase
{
	protected override void ConvertWithLookupTable(byte[] input, int inputOffset, int inputLength, int width, int height, byte[] output, int outputOffset, int outputStride)
	{
		for (int row = 0; row < height; row++)
		{
			int inputIndex = inputOffset + ctpw * row;
			int outputIndex = row * outputStride + outputOffset;
			for (int column = 0; column < width; column++)
			{
				byte first = input[inputIndex++];
				byte second = input[inputIndex++];
				byte third = input[inputIndex++];
				// Each output byte adds three ekmy entries, one per input byte, taken from
				// separate 256-entry segments, and shifts the sum right by 16. Because + binds
				// tighter than >>, the whole sum is shifted, not just the last term; e.g. a sum of
				// 0x00800000 yields 128.
				output[outputIndex++] = (byte)(ekmy[third] + ekmy[second + 256] + ekmy[first + 512] >> 16);
				output[outputIndex++] = (byte)(ekmy[third + 768] + ekmy[second + 1024] + ekmy[first + 1280] >> 16);
				output[outputIndex++] = (byte)(ekmy[third + 1280] + ekmy[second + 1536] + ekmy[first + 1792] >> 16);
			}
		}
	}
}
