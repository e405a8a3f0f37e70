/*
 * Chooses and configures a pixel row converter for a source and a target color description.
 * CreateConverter first tries fixed choices: a transformer adapter for Custom mode, or a plain
 * scanline copy when the formats and palettes line up. Otherwise it falls back to a static table
 * keyed by the pair of color models, whose ordered matchers each may create a converter. The
 * chosen converter is configured with all of the caller's arguments, and a pair that nothing
 * handles raises NotImplementedException.
 */
using System;
using System.Collections.Generic;
using ZenviNor;

internal static class ConverterRegistry
{
	public static PixelRowWriter CreateConverter(int width, int height, int offset, IColorPalette sourcePalette, ColorValue sourceColor, Rectangle bounds, IColorPalette targetPalette, ColorValue targetColor, int stride, ColorConverter3 conversionMode, IByteCopier copier, IBlockTransformer transformer, int colorCount, object state)
	{
		int num = sourceColor.GetComponentSum();
		int num2 = targetColor.GetComponentSum();
		PixelRowWriter pixelRowWriter = null;
		// Custom mode uses the adapter only when a transformer is given; Custom without one falls
		// through to the later checks.
		if (conversionMode == ColorConverter3.Custom && transformer != null)
		{
			pixelRowWriter = new PixelDecoderAdapter();
		}
		else if (sourceColor.GetColorModel() == targetColor.GetColorModel() && ConverterRegistry.CanCopyDirectly(sourcePalette, targetPalette, conversionMode, num, num2))
		{
			pixelRowWriter = new ScanlineCopyConverter();
		}
		else if (sourceColor.GetColorModel() == ColorType3.Bgr)
		{
			if (targetColor.GetColorModel() == ColorType3.Bgr && ConverterRegistry.CanCopyDirectly(sourcePalette, targetPalette, conversionMode, num, num2))
			{
				pixelRowWriter = new ScanlineCopyConverter();
			}
			else if (conversionMode != ColorConverter3.Custom && num2 <= 8)
			{
				int num3 = (int)Math.Pow(2.0, (double)num2);
				if (colorCount >= num3)
				{
					string str = ResourceStrings2.GetString(-923697332);
					string str2 = ResourceStrings2.GetString(-923324093);
					ColorValue colorValue = targetColor;
					string str3;
					if (colorValue == null)
					{
						str3 = null;
					}
					else
					{
						str3 = colorValue.ToString();
					}
					throw new ArgumentOutOfRangeException(str, str2 + str3 + ResourceStrings2.GetString(-923324140));
				}
			}
		}
		if (pixelRowWriter == null)
		{
			pixelRowWriter = ConverterRegistry.FindConverter(sourceColor, targetColor);
		}
		if (pixelRowWriter == null)
		{
			throw new NotImplementedException(string.Format(ResourceStrings2.GetString(-923697327), sourceColor, targetColor));
		}
		pixelRowWriter.Configure(width, height, offset, sourcePalette, sourceColor, bounds, targetPalette, targetColor, stride, conversionMode, copier, transformer, colorCount, state);
		return pixelRowWriter;
	}

	/// <summary>
	/// Outside Palette mode a copy needs equal component sums and a mode other than Custom; in
	/// Palette mode the palettes must match, and a missing palette on a side with 8 or fewer bits
	/// throws instead of returning false.
	/// </summary>
	private static bool CanCopyDirectly(IColorPalette sourcePalette, IColorPalette targetPalette, ColorConverter3 conversionMode, int sourceBits, int targetBits)
	{
		bool result;
		if (conversionMode == ColorConverter3.Palette)
		{
			if (sourceBits <= 8 && sourcePalette == null)
			{
				throw new ArgumentNullException(ResourceStrings2.GetString(-923697399), ResourceStrings2.GetString(-923323741));
			}
			if (targetBits <= 8 && targetPalette == null)
			{
				throw new ArgumentNullException(ResourceStrings2.GetString(-923697378), ResourceStrings2.GetString(-923323793));
			}
			result = ConverterRegistry.PalettesMatch(sourcePalette, targetPalette, sourceBits, targetBits);
		}
		else
		{
			result = (sourceBits == targetBits && conversionMode != ColorConverter3.Custom);
		}
		return result;
	}

	/// <summary>
	/// Equal sums above 8 bits match without checking palettes. At 8 or fewer, the same palette
	/// object matches; otherwise usable entries are capped at 2^bits, so a 2-bit palette of 6
	/// entries counts as 4, and a target with fewer usable entries than the source fails at once.
	/// </summary>
	private static bool PalettesMatch(IColorPalette sourcePalette, IColorPalette targetPalette, int sourceBits, int targetBits)
	{
		bool flag = sourceBits == targetBits;
		if (flag)
		{
			if (sourceBits <= 8)
			{
				flag = (sourcePalette == targetPalette);
				if (!flag)
				{
					flag = true;
					int[] argb32Entries = sourcePalette.Argb32Entries;
					int[] argb32Entries2 = targetPalette.Argb32Entries;
					int num = (int)Math.Pow(2.0, (double)sourceBits);
					int num2 = (int)Math.Pow(2.0, (double)targetBits);
					int num3 = Math.Min(argb32Entries.Length, num);
					int num4 = Math.Min(argb32Entries2.Length, num2);
					if (num4 < num3)
					{
						flag = false;
					}
					else
					{
						int num5 = Math.Min(num3, num4);
						ColorPaletteAdapter paletteAdapter = new ColorPaletteAdapter(targetPalette);
						// A source color whose nearest target index is not its own position fails
						// the match, even if the color also occurs elsewhere in the target.
						for (int i = 0; i < num5; i++)
						{
							int argb = argb32Entries[i];
							if (paletteAdapter.GetNearestColorIndex(argb) != i)
							{
								flag = false;
								break;
							}
						}
					}
				}
			}
		}
		return flag;
	}

	private static List<Matcher> GetMatchers(ColorType3 sourceType, ColorType3 targetType)
	{
		// Puts the source model in the high 32 bits and the target model in the low 32 bits, so
		// models 1 and 2 give 0x100000002; FindConverter builds its key the same way.
		long key = (long)((int)sourceType) << 32 | (long)((int)targetType);
		List<Matcher> list;
		// Creates and stores an empty list on first use, so Register calls for one pair append in
		// call order.
		if (ConverterRegistry.converters.ContainsKey(key))
		{
			list = ConverterRegistry.converters[key];
		}
		else
		{
			list = new List<Matcher>();
			ConverterRegistry.converters[key] = list;
		}
		return list;
	}

	/// <summary>
	/// Accepts any target of this model, whatever its component sum.
	/// </summary>
	private static void Register<T>(ColorType3 sourceType, ColorType3 targetType) where T : PixelRowWriter, new()
	{
		ConverterRegistry.GetMatchers(sourceType, targetType).Add(new ConverterRegistry.ColorTypeMatcher<T>(targetType));
	}

	/// <summary>
	/// Accepts a target whose component sum equals componentSum; the model pair comes from the key.
	/// </summary>
	private static void Register<T>(ColorType3 sourceType, ColorType3 targetType, int componentSum) where T : PixelRowWriter, new()
	{
		ConverterRegistry.GetMatchers(sourceType, targetType).Add(new ConverterRegistry.IndexMatcher<T>(componentSum));
	}

	/// <summary>
	/// Files the matcher under targetColor's model and requires both that model and its component
	/// sum.
	/// </summary>
	private static void Register<T>(ColorType3 sourceType, ColorValue targetColor) where T : PixelRowWriter, new()
	{
		ConverterRegistry.GetMatchers(sourceType, targetColor.GetColorModel()).Add(new ConverterRegistry.ColorDataMatcher<T>(targetColor));
	}

	/// <summary>
	/// Also requires the source components to equal sourceComponents in order.
	/// </summary>
	private static void Register<T>(ColorType3 sourceType, int[] sourceComponents, ColorValue targetColor) where T : PixelRowWriter, new()
	{
		ConverterRegistry.GetMatchers(sourceType, targetColor.GetColorModel()).Add(new ConverterRegistry.PaletteMatcher<T>(targetColor, sourceComponents));
	}

	/// <summary>
	/// Scans the pair's list in registration order and takes the first match, so a broad matcher
	/// registered early hides narrower ones after it; returns null when there is no list or no
	/// match.
	/// </summary>
	private static PixelRowWriter FindConverter(ColorValue sourceColor, ColorValue targetColor)
	{
		long key = (long)((int)sourceColor.GetColorModel()) << 32 | (long)((int)targetColor.GetColorModel());
		PixelRowWriter result = null;
		if (ConverterRegistry.converters.ContainsKey(key))
		{
			foreach (Matcher matcher in ConverterRegistry.converters[key])
			{
				if (matcher.Matches(sourceColor, targetColor))
				{
					result = matcher.CreateInstance();
					break;
				}
			}
		}
		return result;
	}

	private static readonly Dictionary<long, List<Matcher>> converters = new Dictionary<long, List<Matcher>>();

	private sealed class IndexMatcher<T> : Matcher where T : PixelRowWriter, new()
	{
		public IndexMatcher(int componentSum)
		{
			this.componentSum = componentSum;
		}

		public override bool Matches(ColorValue source, ColorValue target)
		{
			return target.GetComponentSum() == this.componentSum;
		}

		/// <summary>
		/// Builds a new converter through the parameterless constructor on every match, so no
		/// instance is shared between calls.
		/// </summary>
		public override PixelRowWriter CreateInstance()
		{
			return Activator.CreateInstance<T>();
		}

		private readonly int componentSum;
	}

	private sealed class PaletteMatcher<T> : Matcher where T : PixelRowWriter, new()
	{
		public PaletteMatcher(ColorValue colorValue, int[] components)
		{
			this.colorValue = colorValue;
			this.components = components;
			// The total is computed once, so Matches can reject a source by its component sum
			// before it copies and compares arrays.
			foreach (int component in components)
			{
				this.componentTotal += component;
			}
		}

		public override bool Matches(ColorValue source, ColorValue target)
		{
			return target.GetColorModel() == this.colorValue.GetColorModel() && target.GetComponentSum() == this.colorValue.GetComponentSum() && this.componentTotal == source.GetComponentSum() && this.ComponentsEqual(source.CopyComponents());
		}

		public override PixelRowWriter CreateInstance()
		{
			return Activator.CreateInstance<T>();
		}

		/// <summary>
		/// Requires equal length and equal values at each position, so order matters.
		/// </summary>
		private bool ComponentsEqual(int[] other)
		{
			if (other.Length != this.components.Length)
			{
				return false;
			}
			for (int i = 0; i < this.components.Length; i++)
			{
				if (other[i] != this.components[i])
				{
					return false;
				}
			}
			return true;
		}

		private readonly ColorValue colorValue;

		private readonly int[] components;

		private readonly int componentTotal;
	}

	private sealed class ColorTypeMatcher<T> : Matcher where T : PixelRowWriter, new()
	{
		public ColorTypeMatcher(ColorType3 colorType)
		{
			this.colorType = colorType;
		}

		public override bool Matches(ColorValue source, ColorValue target)
		{
			return target.GetColorModel() == this.colorType;
		}

		public override PixelRowWriter CreateInstance()
		{
			return Activator.CreateInstance<T>();
		}

		private readonly ColorType3 colorType;
	}

	private sealed class ColorDataMatcher<T> : Matcher where T : PixelRowWriter, new()
	{
		public ColorDataMatcher(ColorValue colorValue)
		{
			this.colorValue = colorValue;
		}

		public override bool Matches(ColorValue source, ColorValue target)
		{
			return target.GetColorModel() == this.colorValue.GetColorModel() && target.GetComponentSum() == this.colorValue.GetComponentSum();
		}

		public override PixelRowWriter CreateInstance()
		{
			return Activator.CreateInstance<T>();
		}

		private readonly ColorValue colorValue;
	}

	/// <summary>
	/// Decides from the source and target descriptions whether it applies, and creates its
	/// converter type on demand.
	/// </summary>
	private abstract class Matcher
	{
		public abstract bool Matches(ColorValue source, ColorValue target);

		public abstract PixelRowWriter CreateInstance();
	}
}
