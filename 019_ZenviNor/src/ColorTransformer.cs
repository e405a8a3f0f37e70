/*
 * Applies a per-channel levels-style adjustment to ARGB pixels in place. The settings come from
 * the MorphHeader chunk stored in ejqk. The constructor locates that chunk and fails if it is
 * absent. Nine signed settings, X, Y and Z for each of red, green and blue, are turned into an
 * offset, a gamma and a range per channel. The preserve-luminance flag picks a subtractive or an
 * additive blend and how those three values are derived. Every pixel's red, green and blue are
 * then remapped, and its alpha is passed through unchanged.
 */
using System;

[StringValue]
internal sealed partial class ColorTransformer : PaletteImage
{
	public bool GetPreserveLuminance()
	{
		return ejqk.GetFlag();
	}

	public void SetPreserveLuminance(bool value)
	{
		ejqk.SetFlag(value);
	}

	public short GetRedX()
	{
		return ejqk.GetValue1();
	}

	/// <summary>
	/// Each of the nine setters accepts only −100 to 100 inclusive and throws
	/// ArgumentOutOfRangeException otherwise. The getters read straight from ejqk, so they need the
	/// header found by the constructor.
	/// </summary>
	public void SetRedX(short value)
	{
		if (value < -100 || value > 100)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923669657));
		}

		ejqk.SetValue1(value);
	}

	public short GetGreenX()
	{
		return ejqk.GetValue2();
	}

	public void SetGreenX(short value)
	{
		if (value < -100 || value > 100)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923669723));
		}

		ejqk.SetValue2(value);
	}

	public short GetBlueX()
	{
		return ejqk.GetValue3();
	}

	public void SetBlueX(short value)
	{
		if (value < -100 || value > 100)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923669266));
		}

		ejqk.SetValue3(value);
	}

	public short GetRedY()
	{
		return ejqk.GetValue4();
	}

	public void SetRedY(short value)
	{
		if (value < -100 || value > 100)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923669335));
		}

		ejqk.SetValue4(value);
	}

	public short GetGreenY()
	{
		return ejqk.GetValue5();
	}

	public void SetGreenY(short value)
	{
		if (value < -100 || value > 100)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923669386));
		}

		ejqk.SetValue5(value);
	}

	public short GetBlueY()
	{
		return ejqk.GetValue6();
	}

	public void SetBlueY(short value)
	{
		if (value < -100 || value > 100)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923669442));
		}

		ejqk.SetValue6(value);
	}

	public short GetRedZ()
	{
		return ejqk.GetValue7();
	}

	public void SetRedZ(short value)
	{
		if (value < -100 || value > 100)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923669000));
		}

		ejqk.SetValue7(value);
	}

	public short GetGreenZ()
	{
		return ejqk.GetValue8();
	}

	public void SetGreenZ(short value)
	{
		if (value < -100 || value > 100)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923669117));
		}

		ejqk.SetValue8(value);
	}

	public short GetBlueZ()
	{
		return ejqk.GetValue9();
	}

	public void SetBlueZ(short value)
	{
		if (value < -100 || value > 100)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923669175));
		}

		ejqk.SetValue9(value);
	}

	/// <summary>
	/// The base receives null in place of its second argument. If no MorphHeader is among the
	/// chunks, FindMorphHeader disposes this instance and throws, so construction never finishes
	/// without settings.
	/// </summary>
	internal ColorTransformer(PsdHeader header, ChunkDescriptor[] chunks) : base(header, null, chunks)
	{
		elsv(chunks);
		FindMorphHeader(chunks);
	}

	/// <summary>
	/// Passes the start and end coordinates on, lays the pixels out into a rectangle at the origin
	/// with the bounds' size, and then transforms them in place. The same array and the original
	/// bounds are returned.
	/// </summary>
	internal sealed override Pair5<int[], ZenviNor.Rectangle> TransformPalette(ZenviNor.Rectangle bounds, int[] pixels, ZenviNor.Point start, ZenviNor.Point end)
	{
		elto(end.X);
		eltk(start.X);
		elti(start.Y);
		eltm(end.Y);
		Layout(new ZenviNor.Rectangle(0, 0, bounds.Width, bounds.Height), pixels);
		ApplyColorTransform(pixels);
		return new Pair5<int[], ZenviNor.Rectangle>(pixels, bounds);
	}

	/// <summary>
	/// Reads the settings once per call rather than once per pixel. An empty array does nothing.
	/// </summary>
	internal void ApplyColorTransform(int[] pixels)
	{
		int index;
		double redX = GetRedX();
		double greenX, blueX;
		ConvertFunc<byte, double, double> blend;
		double redZ, greenZ, blueZ;
		double redY = GetRedY();
		redZ = GetRedZ();
		greenX = GetGreenX();
		double greenY = GetGreenY();
		greenZ = GetGreenZ();
		blueX = GetBlueX();
		double blueY = GetBlueY();
		blueZ = GetBlueZ();
		double redRange, greenRange, blueRange;
		double redOffset = redX;
		double greenOffset = greenX;
		double blueOffset = blueX;
		double redGamma, greenGamma, blueGamma;
		byte red, green, blue;
		// With preserve luminance on, the midtones are centered on their spread, shadow offsets
		// are measured down from the largest X, and highlights are measured up from the smallest
		// Z. The range is kept at 1 or more, and the blend subtracts the offset from the channel.
		if (GetPreserveLuminance())
		{
			CenterOnMidpoint(redY, greenY, blueY, out redGamma, out greenGamma, out blueGamma);
			OffsetsFromMax(redX, greenX, blueX, out redOffset, out greenOffset, out blueOffset);
			double redHighlight, greenHighlight, blueHighlight;
			OffsetsFromMin(redZ, greenZ, blueZ, out redHighlight, out greenHighlight, out blueHighlight);
			redRange = ComputeRange(ref redOffset, redHighlight);
			greenRange = ComputeRange(ref greenOffset, greenHighlight);
			blueRange = ComputeRange(ref blueOffset, blueHighlight);
			blend = BlendFunctions.SubtractiveFunc ?? (BlendFunctions.SubtractiveFunc = new ConvertFunc<byte, double, double>(BlendFunctions.Instance.ApplySubtractive));
		}
		else
		{
			// Otherwise the gamma is X/2 + Y + Z/2, the raw X is the offset, and the range shrinks
			// by a positive Z and a negative X. The additive blend shifts only for negative
			// offsets.
			redGamma = CombineGamma(redX, redY, redZ);
			greenGamma = CombineGamma(greenX, greenY, greenZ);
			blueGamma = CombineGamma(blueX, blueY, blueZ);
			redRange = ComputeLinearRange(redX, redZ);
			greenRange = ComputeLinearRange(greenX, greenZ);
			blueRange = ComputeLinearRange(blueX, blueZ);
			blend = BlendFunctions.AdditiveFunc ?? (BlendFunctions.AdditiveFunc = new ConvertFunc<byte, double, double>(BlendFunctions.Instance.ApplyAdditive));
		}

		// Unpacks each ARGB value, remaps red, green and blue through blend and level, and repacks
		// them with the original alpha.
		for (index = 0; index < pixels.Length; index++)
		{
			byte sourceRed, sourceGreen, sourceBlue, alpha;
			ColorConverter2.UnpackArgb(pixels[index], out sourceRed, out sourceGreen, out sourceBlue, out alpha);
			red = ApplyLevel(blend.Invoke(sourceRed, redOffset), redGamma, redRange);
			green = ApplyLevel(blend.Invoke(sourceGreen, greenOffset), greenGamma, greenRange);
			blue = ApplyLevel(blend.Invoke(sourceBlue, blueOffset), blueGamma, blueRange);
			pixels[index] = ColorConverter2.PackArgb(red, green, blue, alpha);
		}
	}

	/// <summary>
	/// Range is 255 − offset − highlight. When that falls below 1, offset is rewritten so the range
	/// is exactly 1. For example, offset 10 and highlight 250 give −5, so offset becomes 4 and the
	/// method returns 1.
	/// </summary>
	private static double ComputeRange(ref double offset, double highlight)
	{
		double range = 255d - offset - highlight;
		if (range >= 1d)
		{
			return range;
		}

		offset = 255d - highlight - 1d;
		return 1d;
	}

	/// <summary>
	/// The largest value becomes half the spread, and each other value becomes value − half −
	/// minimum. For example, 20, 0 and −40 have min −40 and half 30, giving 30, 10 and −30. Values
	/// within 0.000001 of the maximum all count as the maximum.
	/// </summary>
	private static void CenterOnMidpoint(double first, double second, double third, out double firstResult, out double secondResult, out double thirdResult)
	{
		double minimum = Math.Min(first, Math.Min(second, third));
		double maximum = Math.Max(first, Math.Max(second, third));
		double half = (maximum - minimum) / 2d;
		bool firstIsMax = Math.Abs(first - maximum) < 0.000001;
		bool secondIsMax = Math.Abs(second - maximum) < 0.000001;
		bool thirdIsMax = Math.Abs(third - maximum) < 0.000001;
		firstResult = firstIsMax ? half : first - half - minimum;
		secondResult = secondIsMax ? half : second - half - minimum;
		thirdResult = thirdIsMax ? half : third - half - minimum;
	}

	/// <summary>
	/// Gives each value's distance below the largest, which is never negative. For example, 10, −20
	/// and 5 give 0, 30 and 5.
	/// </summary>
	private static void OffsetsFromMax(double first, double second, double third, out double firstResult, out double secondResult, out double thirdResult)
	{
		double maximum = Math.Max(first, Math.Max(second, third));
		firstResult = maximum - first;
		secondResult = maximum - second;
		thirdResult = maximum - third;
	}

	/// <summary>
	/// Gives each value's distance above the smallest, which is never negative. For example, 10,
	/// −20 and 5 give 30, 0 and 25.
	/// </summary>
	private static void OffsetsFromMin(double first, double second, double third, out double firstResult, out double secondResult, out double thirdResult)
	{
		double minimum = Math.Min(first, Math.Min(second, third));
		firstResult = first - minimum;
		secondResult = second - minimum;
		thirdResult = third - minimum;
	}

	/// <summary>
	/// Raises value/range to the power 1/2^(gamma/100), scales it by 255, clamps it to 0–255 and
	/// truncates. A negative value counts as 0. For example, value 127.5 and range 255 give 127 at
	/// gamma 0 and about 180 at gamma 100.
	/// </summary>
	private static byte ApplyLevel(double value, double gamma, double range)
	{
		double exponent = Math.Pow(2d, gamma / 100d);
		return (byte)Clamp(Math.Pow(Math.Max(value, 0d) / range, 1d / exponent) * 255d, 0d, 255d);
	}

	/// <summary>
	/// Only a positive highlight and a negative shadow reduce the range from 255. For example,
	/// highlight 20 and shadow −30 give 205.
	/// </summary>
	private static double ComputeLinearRange(double shadow, double highlight)
	{
		double range = 255d;
		if (highlight > 0d)
		{
			range -= highlight;
		}

		if (shadow < 0d)
		{
			range += shadow;
		}

		return range;
	}

	/// <summary>
	/// Weights the midtone fully and the shadow and highlight by half each. For example, 20, 10 and
	/// −40 give 10 + 10 − 20 = 0.
	/// </summary>
	private static double CombineGamma(double shadow, double midtone, double highlight)
	{
		double shadowValue = shadow;
		double halfShadow = shadowValue / 2;
		double midtoneValue = midtone;
		double sum = halfShadow + midtoneValue;
		double highlightValue = highlight;
		double result = sum + highlightValue / 2;
		return result;
	}

	/// <summary>
	/// Returns the nearer bound when value falls outside the range from minimum to maximum.
	/// </summary>
	private static double Clamp(double value, double minimum, double maximum)
	{
		double candidate = value;
		if (candidate < minimum)
		{
			return minimum;
		}

		if (value > maximum)
		{
			return maximum;
		}

		return value;
	}

	/// <summary>
	/// When several MorphHeader chunks are present, the last one wins. If none is found and ejqk is
	/// still null, the instance is disposed before the FormatException is thrown.
	/// </summary>
	private void FindMorphHeader(ChunkDescriptor[] chunks)
	{
		foreach (var chunk in chunks)
		{
			if (chunk is MorphHeader)
			{
				ejqk = (MorphHeader) chunk;
			}
		}

		if (ejqk == null)
		{
			Dispose();
			throw new FormatException(ResourceStrings2.GetString(-923669231));
		}
	}

	/// <summary>
	/// Holds the two blend methods and caches their delegates in static fields on first use, so
	/// later calls reuse the same delegate objects.
	/// </summary>
	[Serializable]
	private sealed class BlendFunctions {
		public static readonly ColorTransformer.BlendFunctions Instance = new ColorTransformer.BlendFunctions();

		public static ConvertFunc<byte, double, double> SubtractiveFunc;

		public static ConvertFunc<byte, double, double> AdditiveFunc;

		/// <summary>
		/// Returns the channel minus the amount, which may be negative. ApplyLevel later treats a
		/// negative result as zero.
		/// </summary>
		internal double ApplySubtractive(byte channel, double amount)
		{
			byte value = channel;
			double level = value;
			double offset = amount;
			double result = level - offset;
			return result;
		}

		/// <summary>
		/// A negative amount darkens the channel, with a floor of 0. A zero or positive amount
		/// leaves the channel unchanged.
		/// </summary>
		internal double ApplyAdditive(byte channel, double amount)
		{
			double offset = amount;
			if (offset < 0d)
			{
				byte value = channel;
				double shifted = Math.Max(value + amount, 0d);
				return shifted;
			}

			byte original = channel;
			double level = original;
			return level;
		}
	}
}
