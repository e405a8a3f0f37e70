/*
 * Reads an IColorPalette entry by entry as ARGB integers: EnumerateColors walks indices from zero,
 * BuildHistogram tallies how often each value occurs, CountColors returns the number of distinct
 * values, and PalettesEqual compares two palettes index by index.
 */
using System;
using System.Collections.Generic;
using SelneNo;

internal static class PaletteUtils
{
	public static bool FitsBitDepth(IColorPalette palette, int bitDepth)
	{
		// A null palette makes the lifted comparison false; for bitDepth 4 the palette needs at
		// least 16 entries.
		return palette?.EntriesCount >= Math.Pow(2.0, bitDepth);
	}

	public static int CountColors(IColorPalette palette)
	{
		return BuildHistogram(palette).Count;
	}

	public static IDictionary<int, int> BuildHistogram(IColorPalette palette)
	{
		// The capacity is set to EntriesCount because distinct colors cannot outnumber entries.
		Dictionary<int, int> dictionary = new Dictionary<int, int>(palette.EntriesCount);
		foreach (int color in EnumerateColors(palette))
		{
			if (dictionary.TryGetValue(color, out var value))
			{
				dictionary[color] = value + 1;
			}
			else
			{
				dictionary[color] = 1;
			}
		}
		return dictionary;
	}

	public static IEnumerable<int> EnumerateColors(IColorPalette palette)
	{
		int entriesCount = palette.EntriesCount;
		for (int i = 0; i < entriesCount; i++)
		{
			yield return palette.GetArgb32Color(i);
		}
	}

	public static bool PalettesEqual(IColorPalette first, IColorPalette second)
	{
		// The same reference, including both being null, counts as equal.
		bool num = first == second;
		if (num)
		{
			return true;
		}
		if (first == null || second == null || first.EntriesCount != second.EntriesCount)
		{
			return false;
		}
		int entriesCount = first.EntriesCount;
		num = true;
		for (int i = 0; i < entriesCount; i++)
		{
			// Compares entries in index order and stops at the first mismatch. Two empty palettes
			// leave num true.
			num = first.GetArgb32Color(i) == second.GetArgb32Color(i);
			if (!num)
			{
				break;
			}
		}
		return num;
	}
}
