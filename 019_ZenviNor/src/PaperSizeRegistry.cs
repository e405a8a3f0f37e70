/*
 * Holds static tables of paper sizes keyed by id, one for portrait and one for landscape, plus a
 * table from small integers to ArrowKind values, all filled once by the static constructor.
 * Lookups pick the table from either a landscape flag or a plot rotation code, in which an odd
 * code means landscape. They fall back to id 2 when an id or name is not found. CreatePaperSize
 * makes sizes that are not in the tables and gives them id -1.
 */
using System.Collections.Generic;

internal sealed class PaperSizeRegistry
{
	/// <summary>
	/// Portrait entries keyed by id; every value stored here is a ScaledItem, which the lookups
	/// rely on when they cast.
	/// </summary>
	private static IDictionary<int, IColorAdjustment> portraitSizes;

	/// <summary>
	/// Same ids and names as the portrait table, with width and height swapped and the landscape
	/// flag set.
	/// </summary>
	private static IDictionary<int, IColorAdjustment> landscapeSizes;

	/// <summary>
	/// Used only by GetMediaKind, and only for keys 0 through 6.
	/// </summary>
	private static IDictionary<int, ArrowKind> mediaKinds;

	static PaperSizeRegistry()
	{
		portraitSizes = new Dictionary<int, IColorAdjustment>();
		landscapeSizes = new Dictionary<int, IColorAdjustment>();
		mediaKinds = new Dictionary<int, ArrowKind>();
		// Each portrait entry passes its id, a name, a width, a height and false; ids 0 to 21 and
		// 96 are filled, and ids 10, 12, 14 to 21 and 96 have zero width and height.
		ScaledItem item = new ScaledItem(0, ResourceStrings2.GetString(-922789635), 2550f, 3300f, false);
		portraitSizes.Add(0, item);
		item = new ScaledItem(1, ResourceStrings2.GetString(-922789696), 2550f, 4200f, false);
		portraitSizes.Add(1, item);
		item = new ScaledItem(2, ResourceStrings2.GetString(-923294195), 2480f, 3507f, false);
		portraitSizes.Add(2, item);
		item = new ScaledItem(3, ResourceStrings2.GetString(-922789651), 2175f, 3150f, false);
		portraitSizes.Add(3, item);
		item = new ScaledItem(4, ResourceStrings2.GetString(-922789676), 3300f, 5100f, false);
		portraitSizes.Add(4, item);
		item = new ScaledItem(5, ResourceStrings2.GetString(-923294202), 3507f, 4960f, false);
		portraitSizes.Add(5, item);
		item = new ScaledItem(6, ResourceStrings2.GetString(-922789700), 1237f, 2850f, false);
		portraitSizes.Add(6, item);
		item = new ScaledItem(7, ResourceStrings2.GetString(-922789718), 1162f, 2250f, false);
		portraitSizes.Add(7, item);
		item = new ScaledItem(8, ResourceStrings2.GetString(-922789738), 1913f, 2704f, false);
		portraitSizes.Add(8, item);
		item = new ScaledItem(9, ResourceStrings2.GetString(-922789745), 1299f, 2598f, false);
		portraitSizes.Add(9, item);
		item = new ScaledItem(10, ResourceStrings2.GetString(-922789731), 0f, 0f, false);
		portraitSizes.Add(10, item);
		item = new ScaledItem(11, ResourceStrings2.GetString(-922789789), 2149f, 3035f, false);
		portraitSizes.Add(11, item);
		item = new ScaledItem(12, ResourceStrings2.GetString(-922789783), 0f, 0f, false);
		portraitSizes.Add(12, item);
		item = new ScaledItem(13, ResourceStrings2.GetString(-923293782), 2078f, 2952f, false);
		portraitSizes.Add(13, item);
		item = new ScaledItem(14, ResourceStrings2.GetString(-922789768), 0f, 0f, false);
		portraitSizes.Add(14, item);
		item = new ScaledItem(15, ResourceStrings2.GetString(-922789816), 0f, 0f, false);
		portraitSizes.Add(15, item);
		item = new ScaledItem(16, ResourceStrings2.GetString(-923294188), 0f, 0f, false);
		portraitSizes.Add(16, item);
		item = new ScaledItem(17, ResourceStrings2.GetString(-923294181), 0f, 0f, false);
		portraitSizes.Add(17, item);
		item = new ScaledItem(18, ResourceStrings2.GetString(-922789854), 0f, 0f, false);
		portraitSizes.Add(18, item);
		item = new ScaledItem(19, ResourceStrings2.GetString(-922789848), 0f, 0f, false);
		portraitSizes.Add(19, item);
		item = new ScaledItem(20, ResourceStrings2.GetString(-922789828), 0f, 0f, false);
		portraitSizes.Add(20, item);
		item = new ScaledItem(21, ResourceStrings2.GetString(-922789873), 0f, 0f, false);
		portraitSizes.Add(21, item);
		item = new ScaledItem(96, ResourceStrings2.GetString(-922789871), 0f, 0f, false);
		portraitSizes.Add(96, item);
		// The landscape entries repeat the portrait ids and name keys with the two sizes
		// exchanged, so id 0 is 3300 by 2550 here against 2550 by 3300 above.
		item = new ScaledItem(0, ResourceStrings2.GetString(-922789635), 3300f, 2550f, true);
		landscapeSizes.Add(0, item);
		item = new ScaledItem(1, ResourceStrings2.GetString(-922789696), 4200f, 2550f, true);
		landscapeSizes.Add(1, item);
		item = new ScaledItem(2, ResourceStrings2.GetString(-923294195), 3507f, 2480f, true);
		landscapeSizes.Add(2, item);
		item = new ScaledItem(3, ResourceStrings2.GetString(-922789651), 3150f, 2175f, true);
		landscapeSizes.Add(3, item);
		item = new ScaledItem(4, ResourceStrings2.GetString(-922789676), 5100f, 3300f, true);
		landscapeSizes.Add(4, item);
		item = new ScaledItem(5, ResourceStrings2.GetString(-923294202), 4960f, 3507f, true);
		landscapeSizes.Add(5, item);
		item = new ScaledItem(6, ResourceStrings2.GetString(-922789700), 2850f, 1237f, true);
		landscapeSizes.Add(6, item);
		item = new ScaledItem(7, ResourceStrings2.GetString(-922789718), 2250f, 1162f, true);
		landscapeSizes.Add(7, item);
		item = new ScaledItem(8, ResourceStrings2.GetString(-922789738), 2704f, 1913f, true);
		landscapeSizes.Add(8, item);
		item = new ScaledItem(9, ResourceStrings2.GetString(-922789745), 2598f, 1299f, true);
		landscapeSizes.Add(9, item);
		item = new ScaledItem(10, ResourceStrings2.GetString(-922789731), 0f, 0f, true);
		landscapeSizes.Add(10, item);
		item = new ScaledItem(11, ResourceStrings2.GetString(-922789789), 3035f, 2149f, true);
		landscapeSizes.Add(11, item);
		item = new ScaledItem(12, ResourceStrings2.GetString(-922789783), 0f, 0f, true);
		landscapeSizes.Add(12, item);
		item = new ScaledItem(13, ResourceStrings2.GetString(-923293782), 2952f, 2078f, true);
		landscapeSizes.Add(13, item);
		item = new ScaledItem(14, ResourceStrings2.GetString(-922789768), 0f, 0f, true);
		landscapeSizes.Add(14, item);
		item = new ScaledItem(15, ResourceStrings2.GetString(-922789816), 0f, 0f, true);
		landscapeSizes.Add(15, item);
		item = new ScaledItem(16, ResourceStrings2.GetString(-923294188), 0f, 0f, true);
		landscapeSizes.Add(16, item);
		item = new ScaledItem(17, ResourceStrings2.GetString(-923294181), 0f, 0f, true);
		landscapeSizes.Add(17, item);
		item = new ScaledItem(18, ResourceStrings2.GetString(-922789854), 0f, 0f, true);
		landscapeSizes.Add(18, item);
		item = new ScaledItem(19, ResourceStrings2.GetString(-922789848), 0f, 0f, true);
		landscapeSizes.Add(19, item);
		item = new ScaledItem(20, ResourceStrings2.GetString(-922789828), 0f, 0f, true);
		landscapeSizes.Add(20, item);
		item = new ScaledItem(21, ResourceStrings2.GetString(-922789873), 0f, 0f, true);
		landscapeSizes.Add(21, item);
		item = new ScaledItem(96, ResourceStrings2.GetString(-922789871), 0f, 0f, true);
		landscapeSizes.Add(96, item);
		mediaKinds.Add(0, ArrowKind.ClosedFilled);
		mediaKinds.Add(1, ArrowKind.ClosedBlank);
		mediaKinds.Add(2, ArrowKind.Closed);
		mediaKinds.Add(3, ArrowKind.OriginIndicator2);
		mediaKinds.Add(4, ArrowKind.RightAngle);
		mediaKinds.Add(5, ArrowKind.DotSmallBlank);
		mediaKinds.Add(6, ArrowKind.Open);
	}

	/// <summary>
	/// Looks up the id in the table chosen by the flag; an id with no entry, such as 50, is
	/// replaced by id 2 in the same orientation. Id 2 is present in both tables, so the retry
	/// recurses at most once.
	/// </summary>
	public static ScaledItem GetPaperSize(int nPaperSizeID, bool blIsLandscape)
	{
		ScaledItem paperSize = null;
		if (blIsLandscape)
		{
			if (landscapeSizes.ContainsKey(nPaperSizeID))
			{
				paperSize = (ScaledItem)landscapeSizes[nPaperSizeID];
			}
		}
		else if (portraitSizes.ContainsKey(nPaperSizeID))
		{
			paperSize = (ScaledItem)portraitSizes[nPaperSizeID];
		}
		if (paperSize == null)
		{
			return GetPaperSize(2, blIsLandscape);
		}
		return paperSize;
	}

	/// <summary>
	/// Behaves like the flag overload but decides orientation with IsLandscapeCode, so a rotation
	/// of 1 or 3 reads the landscape table and 0 or 2 reads the portrait one.
	/// </summary>
	public static ScaledItem GetPaperSize(int id, int plotRotation)
	{
		ScaledItem paperSize = null;
		if (IsLandscapeCode(plotRotation))
		{
			if (landscapeSizes.ContainsKey(id))
			{
				paperSize = (ScaledItem)landscapeSizes[id];
			}
		}
		else if (portraitSizes.ContainsKey(id))
		{
			paperSize = (ScaledItem)portraitSizes[id];
		}
		if (paperSize == null)
		{
			return GetPaperSize(2, plotRotation);
		}
		return paperSize;
	}

	/// <summary>
	/// Scans the chosen table for an entry whose name equals paperSizeName exactly, using
	/// case-sensitive string equality, and returns the entry for id 2 when none matches, including
	/// when the name is null.
	/// </summary>
	public static ScaledItem FindPaperSize(string paperSizeName, int plotRotation)
	{
		IDictionary<int, IColorAdjustment> dictionary = portraitSizes;
		if (IsLandscapeCode(plotRotation))
		{
			dictionary = landscapeSizes;
		}
		foreach (ScaledItem value in dictionary.Values)
		{
			if (value.GetName().Equals(paperSizeName))
			{
				return value;
			}
		}
		return (ScaledItem)dictionary[2];
	}

	public static ScaledItem CreatePaperSize(float width, float height, string name, int plotRotation)
	{
		// Every size made here carries id -1 and keeps width and height as passed; only the
		// landscape flag follows the rotation code.
		return new ScaledItem(-1, name, width, height, IsLandscapeCode(plotRotation));
	}

	public static bool IsLandscapeCode(int plotRotation)
	{
		bool result = false;
		// In C# the remainder keeps the sign of the dividend, so -1 % 2 is -1 and negative odd
		// codes count as portrait, while 1, 3 and 5 count as landscape.
		if (plotRotation % 2 == 1)
		{
			result = true;
		}
		return result;
	}

	public static ArrowKind GetMediaKind(int unit)
	{
		// Any value above 19 gives ArchitecturalTick and 0 to 6 come from the table. Everything
		// else, including 7 to 19 and negative values, keeps the ClosedBlank default, which key 1
		// also maps to.
		ArrowKind result = ArrowKind.ClosedBlank;
		if (unit > 19)
		{
			result = ArrowKind.ArchitecturalTick;
		}
		else if (mediaKinds.ContainsKey(unit))
		{
			result = mediaKinds[unit];
		}
		return result;
	}
}
