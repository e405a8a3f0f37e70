using System.Collections.Generic;

/// <summary>
/// Builds a color palette of the desired length from the most frequent colors.
/// </summary>
internal sealed class PaletteQuantizer2 : ColorQuantizerBase
{
	/// <summary>
	/// Accumulated colors by color key.
	/// </summary>
	private Dictionary<int, ColorAccumulator2> colors;

	/// <summary>Initializes a new instance of the <see cref="PaletteQuantizer2" /> class.</summary>
	public PaletteQuantizer2()
	{
	}

	/// <summary>
	/// Collects the colors and creates the color palette.
	/// </summary>
	/// <param name="argbArray">Array of colors.</param>
	/// <param name="bucketsCount">Desirable count of colors in palette.</param>
	/// <returns>
	/// The created palette.
	/// </returns>
	public override Aspose.PSD.IColorPalette BuildPalette(int[] argbArray, int bucketsCount)
	{
		Quantize(argbArray);
		return BuildPalette(bucketsCount);
	}

	/// <summary>Collects frequency colors from array</summary>
	/// <param name="argbArray">Array of colors.</param>
	public override void Quantize(int[] argbArray)
	{
		// Colours add to those of earlier calls, since the dictionary is kept between calls.
		base.Quantize(argbArray);
		if (colors == null)
		{
			colors = new Dictionary<int, ColorAccumulator2>();
		}
		int[] array = argbArray;
		foreach (int argb in array)
		{
			byte alpha = (byte)(argb >> 24);
			byte red = (byte)(argb >> 16);
			byte green = (byte)(argb >> 8);
			byte blue = (byte)argb;
			// Colours are grouped by a key built from red, green and blue only, so alpha does not
			// split groups but is still accumulated.
			int key = ColorAccumulator2.Quantize(red, green, blue);
			if (colors.TryGetValue(key, out var value))
			{
				value.AddArgb(alpha, red, green, blue);
			}
			else
			{
				colors.Add(key, new ColorAccumulator2(alpha, red, green, blue));
			}
		}
	}

	/// <summary>Creates the palette from the collected colors.</summary>
	/// <param name="bucketsCount">Desirable count of colors in palette.</param>
	/// <returns>
	/// The palette instance.
	/// </returns>
	public override Aspose.PSD.IColorPalette BuildPalette(int bucketsCount)
	{
		List<ColorAccumulator2> list = new List<ColorAccumulator2>();
		foreach (ColorAccumulator2 value2 in colors.Values)
		{
			list.Add(value2);
		}
		// The palette order and the cut at the limit depend on the accumulator's comparison.
		list.Sort();
		List<int> list2 = new List<int>();
		// For 256 buckets only 252 distinct colours are taken, leaving four slots that the padding
		// loop fills.
		int limit = ((bucketsCount == 256) ? (bucketsCount - 4) : bucketsCount);
		foreach (ColorAccumulator2 item in list)
		{
			if (list2.Count >= limit)
			{
				break;
			}
			list2.Add(item.ToColor().ToArgb());
		}
		// Short palettes are padded with the first colour so the palette always has bucketsCount
		// entries. If no colours were collected, the palette is filled with zero (transparent black).
		for (int i = list2.Count; i < bucketsCount; i++)
		{
			list2.Add(list2.Count > 0 ? list2[0] : 0);
		}
		return new Aspose.PSD.ColorPalette(list2.ToArray(), false);
	}
}
