/*
 * Base for palette quantizers: keeps a cache from each distinct ARGB value to a ColorEntry, fills
 * it from pixel arrays, sets each entry to its nearest palette color and then rewrites pixels
 * through that cache. Subclasses build the palette; CreateQuantizer only knows the popularity
 * method. Distances are squared differences of the four 8-bit channels.
 */
using System;
using System.Collections.Generic;
using SelneNo;

internal abstract class ColorQuantizer
{
	private Dictionary<int, ColorEntry> cache;

	private ColorQuantizationMethod quantizationMethod;

	private ColorCompareMethod compareMethod;

	public abstract IColorPalette CreatePalette(int[] pixels, int colorsCount);

	public abstract IColorPalette CreateFixedPalette(int colorsCount);

	public ColorQuantizer()
	{
		cache = new Dictionary<int, ColorEntry>();
	}

	public Dictionary<int, ColorEntry> GetCache()
	{
		return cache ?? (cache = new Dictionary<int, ColorEntry>());
	}

	protected ColorQuantizationMethod GetQuantizationMethod()
	{
		return quantizationMethod;
	}

	protected void SetQuantizationMethod(ColorQuantizationMethod value)
	{
		quantizationMethod = value;
	}

	protected ColorCompareMethod GetCompareMethod()
	{
		return compareMethod;
	}

	protected void SetCompareMethod(ColorCompareMethod value)
	{
		compareMethod = value;
	}

	public static ColorQuantizer CreateQuantizer(ColorQuantizationMethod method)
	{
		switch (method)
		{
		case ColorQuantizationMethod.None:
			return null;
		case ColorQuantizationMethod.Popularity:
			return new PopularityQuantizer();
		default:
			throw new ArgumentException(StringTable.GetString(1522771443));
		}
	}

	/// <summary>
	/// True only for 2 to 256 entries that are a power of two: 16 &amp; 15 is 0, so 16 passes; 12
	/// &amp; 11 is 8, so 12 fails.
	/// </summary>
	public static bool IsPowerOfTwoPalette(IColorPalette palette)
	{
		int entriesCount = palette.EntriesCount;
		if (entriesCount >= 2 && entriesCount <= 256)
		{
			return (entriesCount & (entriesCount - 1)) == 0;
		}
		return false;
	}

	public virtual void Prepare(int[] pixels)
	{
		AddColors(pixels, addlist: true);
	}

	public void RemapCache(IColorPalette palette)
	{
		if (cache != null)
		{
			foreach (KeyValuePair<int, ColorEntry> item in cache)
			{
				item.Value.SetColor(FindNearestColor(item.Key, palette));
			}
		}
	}

	/// <summary>
	/// Returns c itself on an exact match (distance 0) or when the palette is empty; otherwise the
	/// first entry with the smallest distance wins ties.
	/// </summary>
	public int FindNearestColor(int c, IColorPalette palette)
	{
		int num = int.MaxValue;
		int result = c;
		foreach (int argb32Entry in palette.Argb32Entries)
		{
			int num2 = GetDistance(c, argb32Entry, GetCompareMethod());
			if (num2 == 0)
			{
				return c;
			}
			if (num2 < num)
			{
				num = num2;
				result = argb32Entry;
			}
		}
		return result;
	}

	/// <summary>
	/// Colors never added to the cache pass through unchanged.
	/// </summary>
	public int MapColor(int c)
	{
		if (cache.ContainsKey(c))
		{
			return cache[c].GetColor();
		}
		return c;
	}

	/// <summary>
	/// Fills the cache only if it is empty, maps every cached color to the palette, then rewrites
	/// the array in place and returns that same array.
	/// </summary>
	public int[] RemapColors(int[] pixels, IColorPalette palette, ColorCompareMethod comparemethod)
	{
		AddColors(pixels, false);
		foreach (KeyValuePair<int, ColorEntry> item in cache)
		{
			item.Value.SetColor(FindNearestColor(item.Key, palette));
		}
		SetCompareMethod(comparemethod);
		for (int i = 0; i < pixels.Length; i++)
		{
			pixels[i] = MapColor(pixels[i]);
		}
		return pixels;
	}

	/// <summary>
	/// Uses the cache as it stands, so RemapCache or RemapColors must have filled it first; the
	/// palette argument is not read here.
	/// </summary>
	public int[] MapColors(int[] pixels, IColorPalette palette, ColorCompareMethod comparemethod)
	{
		SetCompareMethod(comparemethod);
		for (int i = 0; i < pixels.Length; i++)
		{
			pixels[i] = MapColor(pixels[i]);
		}
		return pixels;
	}

	/// <summary>
	/// With addlist false a non-empty cache is left as is; repeated pixel values are added only
	/// once.
	/// </summary>
	protected void AddColors(int[] pixels, bool addlist)
	{
		if (cache.Count != 0 && !addlist)
		{
			return;
		}
		for (int i = 0; i < pixels.Length; i++)
		{
			if (!cache.ContainsKey(pixels[i]))
			{
				cache.Add(pixels[i], new ColorEntry(pixels[i]));
			}
		}
	}

	private static int GetDistance(int c1, int c2, ColorCompareMethod method)
	{
		// Any compare method other than the default value throws NotImplementedException. Example:
		// two channels differing by 3 and 4 give 9 + 16 = 25.
		if (method == default(ColorCompareMethod))
		{
			int num = (byte)(c1 >> 24) - (byte)(c2 >> 24);
			int num2 = (byte)(c1 >> 16) - (byte)(c2 >> 16);
			int num3 = (byte)(c1 >> 8) - (byte)(c2 >> 8);
			int num4 = (byte)c1 - (byte)c2;
			return num * num + num2 * num2 + num3 * num3 + num4 * num4;
		}
		throw new NotImplementedException();
	}
}
