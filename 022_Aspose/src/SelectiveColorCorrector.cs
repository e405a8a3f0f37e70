/*
 * Applies a selective color adjustment to packed ARGB pixels in place. SetRegion unpacks each
 * pixel's red, green and blue, and CorrectColor runs up to nine corrections in a fixed order:
 * neutrals, whites, blacks, reds, greens, blues, cyans, magentas, yellows. Every step tests the
 * original color to decide whether it applies, but adjusts the running result, so a color matching
 * several groups gets each group's change in turn. Each step computes a per-channel value from a
 * percent amount and a black percent, then clamps it between an upper and a lower bound.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.AdjustmentLayers;

internal sealed class SelectiveColorCorrector : IRegionSetter
{
	/// <summary>
	/// Holds one int per pixel, indexed by row * Width + column of the rectangle given to
	/// SetRegion, and is overwritten with the corrected colors.
	/// </summary>
	private int[] pixels;

	private Dictionary<SelectiveColorsTypes, CmykCorrection> corrections;

	private CorrectionMethodTypes correctionMethod;

	/// <summary>
	/// Leaves pixels and corrections null; SetRegion and CorrectColor need the values the other
	/// constructor sets.
	/// </summary>
	internal SelectiveColorCorrector()
	{
	}

	internal SelectiveColorCorrector(int[] pixels, Dictionary<SelectiveColorsTypes, CmykCorrection> corrections, CorrectionMethodTypes correctionMethod)
	{
		this.pixels = pixels;
		this.corrections = corrections;
		this.correctionMethod = correctionMethod;
	}

	public void SetRegion(Rectangle rectangle)
	{
		// Only Width and Height of the rectangle are read, so pixels must hold this region from
		// index 0 with at least Width * Height entries.
		for (int i = 0; i < rectangle.Height; i++)
		{
			for (int j = 0; j < rectangle.Width; j++)
			{
				// Each byte cast keeps the low 8 bits after the shift: 0xFF336699 gives red 0x33,
				// green 0x66, blue 0x99.
				byte red = (byte)(pixels[i * rectangle.Width + j] >> 16);
				byte green = (byte)(pixels[i * rectangle.Width + j] >> 8);
				byte blue = (byte)pixels[i * rectangle.Width + j];
				Triple<double, double, double> color = new Triple<double, double, double>(red, green, blue);
				Triple<byte, byte, byte> corrected = CorrectColor(color);
				// -16777216 is 0xFF000000, so every written pixel gets alpha 255 whatever its
				// original alpha was.
				pixels[i * rectangle.Width + j] = (-16777216 | (corrected.First() << 16) | (corrected.Second() << 8) | corrected.Third());
			}
		}
	}

	internal Triple<byte, byte, byte> CorrectColor(Triple<double, double, double> color)
	{
		CmykCorrection correction = null;
		// TryGetValue leaves correction null when the key is missing, and each step returns its
		// input unchanged on null, so absent groups are skipped.
		corrections.TryGetValue(SelectiveColorsTypes.Neutrals, out correction);
		Triple<double, double, double> result = CorrectChannels(color, correction, correctionMethod);
		corrections.TryGetValue(SelectiveColorsTypes.Whites, out correction);
		result = CorrectWhites(color, result, correction, correctionMethod);
		corrections.TryGetValue(SelectiveColorsTypes.Blacks, out correction);
		result = CorrectBlacks(color, result, correction, correctionMethod);
		corrections.TryGetValue(SelectiveColorsTypes.Reds, out correction);
		result = CorrectReds(color, result, correction, correctionMethod);
		corrections.TryGetValue(SelectiveColorsTypes.Greens, out correction);
		result = CorrectGreens(color, result, correction, correctionMethod);
		corrections.TryGetValue(SelectiveColorsTypes.Blues, out correction);
		result = CorrectBlues(color, result, correction, correctionMethod);
		corrections.TryGetValue(SelectiveColorsTypes.Cyans, out correction);
		result = CorrectCyans(color, result, correction, correctionMethod);
		corrections.TryGetValue(SelectiveColorsTypes.Magentas, out correction);
		result = CorrectMagentas(color, result, correction, correctionMethod);
		corrections.TryGetValue(SelectiveColorsTypes.Yellows, out correction);
		result = CorrectYellows(color, result, correction, correctionMethod);
		// Rounding away from zero turns 126.5 into 127, where the default banker's rounding would
		// give 126.
		byte red = (byte)Math.Round(result.First(), 0, MidpointRounding.AwayFromZero);
		byte green = (byte)Math.Round(result.Second(), 0, MidpointRounding.AwayFromZero);
		byte blue = (byte)Math.Round(result.Third(), 0, MidpointRounding.AwayFromZero);
		return new Triple<byte, byte, byte>(red, green, blue);
	}

	internal Triple<double, double, double> CorrectChannels(Triple<double, double, double> color, CmykCorrection correction, CorrectionMethodTypes method)
	{
		if (correction == null)
		{
			return color;
		}
		// The nested comparisons pick the largest of the three channels, and the next line picks
		// the smallest. Both values feed all three channel calls.
		double max = ((color.First() > color.Third()) ? ((color.First() > color.Second()) ? color.First() : color.Second()) : ((color.Third() <= color.Second()) ? color.Second() : color.Third()));
		double min = ((color.First() < color.Third()) ? ((color.First() < color.Second()) ? color.First() : color.Second()) : ((!(color.Third() < color.Second())) ? color.Second() : color.Third()));
		double red = ComputeMixedChannel(max, color.First(), min, (int)correction.Cyan, (int)correction.Black, method);
		double green = ComputeMixedChannel(max, color.Second(), min, (int)correction.Magenta, (int)correction.Black, method);
		double blue = ComputeMixedChannel(max, color.Third(), min, (int)correction.Yellow, (int)correction.Black, method);
		return new Triple<double, double, double>(red, green, blue);
	}

	internal Triple<double, double, double> CorrectWhites(Triple<double, double, double> color, Triple<double, double, double> current, CmykCorrection correction, CorrectionMethodTypes method)
	{
		if (correction == null)
		{
			return current;
		}
		// Applies only if every original channel is above 127. For byte-valued channels, as
		// SetRegion passes, this and the Blacks test (every channel below 128) never both hold.
		// Colors with some channels on each side get neither step.
		if (color.First() > 127.0 && color.Second() > 127.0 && color.Third() > 127.0)
		{
			double min = ((color.First() < color.Third()) ? ((color.First() < color.Second()) ? color.First() : color.Second()) : ((!(color.Third() < color.Second())) ? color.Second() : color.Third()));
			double red = ComputeBlackMix(color.First(), min, current.First(), (int)correction.Cyan, (int)correction.Black, method);
			double green = ComputeBlackMix(color.Second(), min, current.Second(), (int)correction.Magenta, (int)correction.Black, method);
			double blue = ComputeBlackMix(color.Third(), min, current.Third(), (int)correction.Yellow, (int)correction.Black, method);
			return new Triple<double, double, double>(red, green, blue);
		}
		return current;
	}

	internal Triple<double, double, double> CorrectBlacks(Triple<double, double, double> color, Triple<double, double, double> current, CmykCorrection correction, CorrectionMethodTypes method)
	{
		if (correction == null)
		{
			return current;
		}
		if (color.First() < 128.0 && color.Second() < 128.0 && color.Third() < 128.0)
		{
			double max = ((color.First() > color.Third()) ? ((color.First() > color.Second()) ? color.First() : color.Second()) : ((color.Third() <= color.Second()) ? color.Second() : color.Third()));
			double red = ComputeInvertedMix(color.First(), max, current.First(), (int)correction.Cyan, (int)correction.Black, method);
			double green = ComputeInvertedMix(color.Second(), max, current.Second(), (int)correction.Magenta, (int)correction.Black, method);
			double blue = ComputeInvertedMix(color.Third(), max, current.Third(), (int)correction.Yellow, (int)correction.Black, method);
			return new Triple<double, double, double>(red, green, blue);
		}
		return current;
	}

	internal Triple<double, double, double> CorrectReds(Triple<double, double, double> color, Triple<double, double, double> current, CmykCorrection correction, CorrectionMethodTypes method)
	{
		if (correction == null)
		{
			return current;
		}
		// Red must strictly exceed both other channels, so ties skip this step; low is the larger
		// of green and blue. (200, 100, 50) gives high 200 and low 100, and the same color also
		// passes the Yellows test.
		if (color.First() > color.Second() && color.First() > color.Third())
		{
			double high = color.First();
			double low = ((!(color.Second() > color.Third())) ? color.Third() : color.Second());
			return CorrectRange(color, current, high, low, correction, method);
		}
		return current;
	}

	internal Triple<double, double, double> CorrectGreens(Triple<double, double, double> color, Triple<double, double, double> current, CmykCorrection correction, CorrectionMethodTypes method)
	{
		if (correction == null)
		{
			return current;
		}
		if (color.Second() > color.First() && color.Second() > color.Third())
		{
			double high = color.Second();
			double low = ((!(color.Third() > color.First())) ? color.First() : color.Third());
			return CorrectRange(color, current, high, low, correction, method);
		}
		return current;
	}

	internal Triple<double, double, double> CorrectBlues(Triple<double, double, double> color, Triple<double, double, double> current, CmykCorrection correction, CorrectionMethodTypes method)
	{
		if (correction == null)
		{
			return current;
		}
		if (color.Third() > color.First() && color.Third() > color.Second())
		{
			double high = color.Third();
			double low = ((!(color.Second() > color.First())) ? color.First() : color.Second());
			return CorrectRange(color, current, high, low, correction, method);
		}
		return current;
	}

	internal Triple<double, double, double> CorrectCyans(Triple<double, double, double> color, Triple<double, double, double> current, CmykCorrection correction, CorrectionMethodTypes method)
	{
		if (correction == null)
		{
			return current;
		}
		// For cyans, high is the smaller of green and blue and low is red: (50, 200, 150) gives
		// high 150, low 50. Magentas and yellows pick high and low the same way from their own
		// channels.
		if (color.Second() > color.First() && color.Third() > color.First())
		{
			double high = ((!(color.Second() < color.Third())) ? color.Third() : color.Second());
			double low = color.First();
			return CorrectRange(color, current, high, low, correction, method);
		}
		return current;
	}

	internal Triple<double, double, double> CorrectMagentas(Triple<double, double, double> color, Triple<double, double, double> current, CmykCorrection correction, CorrectionMethodTypes method)
	{
		if (correction == null)
		{
			return current;
		}
		if (color.First() > color.Second() && color.Third() > color.Second())
		{
			double high = ((!(color.First() < color.Third())) ? color.Third() : color.First());
			double low = color.Second();
			return CorrectRange(color, current, high, low, correction, method);
		}
		return current;
	}

	internal Triple<double, double, double> CorrectYellows(Triple<double, double, double> color, Triple<double, double, double> current, CmykCorrection correction, CorrectionMethodTypes method)
	{
		if (correction == null)
		{
			return current;
		}
		if (color.First() > color.Third() && color.Second() > color.Third())
		{
			double high = ((!(color.First() < color.Second())) ? color.Second() : color.First());
			double low = color.Third();
			return CorrectRange(color, current, high, low, correction, method);
		}
		return current;
	}

	internal Triple<double, double, double> CorrectRange(Triple<double, double, double> color, Triple<double, double, double> current, double high, double low, CmykCorrection correction, CorrectionMethodTypes method)
	{
		double red = ComputeChannel(high, color.First(), low, current.First(), (int)correction.Cyan, (int)correction.Black, method);
		double green = ComputeChannel(high, color.Second(), low, current.Second(), (int)correction.Magenta, (int)correction.Black, method);
		double blue = ComputeChannel(high, color.Third(), low, current.Third(), (int)correction.Yellow, (int)correction.Black, method);
		return new Triple<double, double, double>(red, green, blue);
	}

	/// <summary>
	/// Earlier steps move both bounds through the (value - current) term. Example: color (200, 100,
	/// 50), still unchanged, red channel: upper is 155/255*200 + 100 = 221.57 and lower is 121.57.
	/// In absolute mode, amount -50 gives 250, which is clamped to 221.57.
	/// </summary>
	internal double ComputeChannel(double high, double value, double low, double current, int amount, int black, CorrectionMethodTypes method)
	{
		double range = high - low;
		double upper = (255.0 - range) / 255.0 * value + high - low - (value - current);
		double lower = upper - (high - low);
		double result;
		// Any method other than Absolute takes the relative branch. amount and black are
		// percentages scaled by 0.01 and applied one after the other.
		if (method == CorrectionMethodTypes.Absolute)
		{
			result = (low - high) * (double)amount * 0.01 + current;
			result = (low - high - (current - result)) * (double)black * 0.01 + result;
		}
		else
		{
			// Relative mode only: when this channel is the high one, above 127, and black is not
			// positive, lower moves toward upper by the factor (255 - high)/127.5. In the example
			// above with amount 100 and black 0, lower becomes 178.43, and so does the result.
			if (high == value && high > 127.0 && black <= 0)
			{
				lower = upper - (high - low) * (255.0 - high) / 127.5;
			}
			result = (current - upper) * 0.01 * (double)amount + current;
			result = (current - upper - (current - result)) * 0.01 * (double)black + result;
		}
		if (result > upper)
		{
			result = upper;
		}
		if (result < lower)
		{
			result = lower;
		}
		return result;
	}

	internal double ComputeMixedChannel(double high, double value, double low, int amount, int black, CorrectionMethodTypes method)
	{
		// Each extreme is folded to its distance from the nearer end: max 200 becomes 55 and min
		// 50 stays 50, so sum is 105. For value 200, upper is 150/255*200 + 105 = 222.65 and lower
		// is 117.65. Relative mode with amount 100 and black 0 gives 177.35.
		high = ((high < 128.0) ? high : (255.0 - high));
		low = ((low < 128.0) ? low : (255.0 - low));
		double sum = high + low;
		double upper = (255.0 - sum) / 255.0 * value + sum;
		double lower = upper - sum;
		double result;
		if (method == CorrectionMethodTypes.Absolute)
		{
			result = (0.0 - sum) * (double)amount * 0.01 + value;
			// Only the absolute branch rounds the amount step before the black step is applied.
			result = Math.Round(result, 0, MidpointRounding.AwayFromZero);
			result = (0.0 - sum - value + result) * (double)black * 0.01 + result;
		}
		else
		{
			result = (value - upper) * 0.01 * (double)amount + value;
			result = (value - upper - value + result) * 0.01 * (double)black + result;
		}
		if (result > upper)
		{
			result = upper;
		}
		if (result < lower)
		{
			result = lower;
		}
		return result;
	}

	internal double ComputeBlackMix(double value, double min, double current, int amount, int black, CorrectionMethodTypes method)
	{
		// The upper bound takes the shorter form when current equals value, that is, when no
		// earlier step changed this channel. Unchanged value 200 with min 150 gives upper 209.71
		// and lower 164.71.
		double upper = ((!(value == current)) ? (((255.0 - min) / 127.5 - 1.0) * value + (2.0 * min - 255.0) + current) : ((255.0 - min) / 127.5 * value + (2.0 * min - 255.0)));
		double lower = upper - (2.0 * min - 255.0);
		double result;
		if (method == CorrectionMethodTypes.Absolute)
		{
			result = (255.0 - 2.0 * min) * (double)amount * 0.01 + current;
			result = (255.0 - 2.0 * min - current + result) * (double)black * 0.01 + result;
		}
		else
		{
			result = (current - upper) * 0.01 * (double)amount + current;
			result = (current - upper - (current - result)) * 0.01 * (double)black + result;
		}
		if (result > upper)
		{
			result = upper;
		}
		if (result < lower)
		{
			result = lower;
		}
		return result;
	}

	internal double ComputeInvertedMix(double value, double max, double current, int amount, int black, CorrectionMethodTypes method)
	{
		// Mirrors ComputeBlackMix using the channel maximum. For maxima up to 127, 2*max - 255 is
		// negative, so lower still sits below upper. Unchanged value 50 with max 100 gives upper
		// 94.22 and lower 39.22.
		double upper = ((!(value == current)) ? ((max / 127.5 - 1.0) * value - (2.0 * max - 255.0) + current) : (max / 127.5 * value - (2.0 * max - 255.0)));
		double lower = upper + (2.0 * max - 255.0);
		double result;
		if (method == CorrectionMethodTypes.Absolute)
		{
			result = (2.0 * max - 255.0) * (double)amount * 0.01 + current;
			result = (2.0 * max - 255.0 - current + result) * (double)black * 0.01 + result;
		}
		else
		{
			result = (current - upper) * 0.01 * (double)amount + current;
			result = (current - upper - (current - result)) * 0.01 * (double)black + result;
		}
		if (result > upper)
		{
			result = upper;
		}
		if (result < lower)
		{
			result = lower;
		}
		return result;
	}
}
