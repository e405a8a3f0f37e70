/*
 * Maps list-level names to indexes 0..8 and back, and parses alignment and list-type strings into
 * enum values, falling back to a default for unknown input. GetLevelName and FindLevelIndex use
 * the same keys in the same order, so a name found at index i round-trips through GetLevelName(i).
 * Number formats come from a per-level table unless the style is Bullet.
 */
using System;
using ZenbeMex;
using ZenbeMex.Lists;

internal sealed class ListLevelHelper
{
	internal static bool IsLevelName(string s)
	{
		return ListLevelHelper.FindLevelIndex(s) >= 0;
	}

	internal static int GetLevelIndex(string s)
	{
		// Unknown or null names map to level 0 rather than -1; IsLevelName distinguishes them.
		return Math.Max(0, ListLevelHelper.FindLevelIndex(s));
	}

	internal static string GetLevelName(int i)
	{
		switch (i)
		{
			case 0:
				return YFP.O(-746549857);
			case 1:
				return YFP.O(-746547597);
			case 2:
				return YFP.O(-746547616);
			case 3:
				return YFP.O(-746547627);
			case 4:
				return YFP.O(-746547622);
			case 5:
				return YFP.O(-746547633);
			case 6:
				return YFP.O(-746547652);
			case 7:
				return YFP.O(-746547679);
			case 8:
				return YFP.O(-746547690);
			default:
				// Indexes outside 0..8 yield null.
				return null;
		}
	}

	internal static string GetNumberFormat(NumberStyle style, int level)
	{
		if (style != NumberStyle.Bullet)
		{
			return ListLevelHelper.GetDefaultNumberFormat(level);
		}
		// Bullet uses one format for every level, so level is ignored here.
		return YFP.O(-745830588);
	}

	internal static ListLevelAlignment ParseAlignment(string regulationType)
	{
		if (regulationType == YFP.O(-745852419))
		{
			return ListLevelAlignment.Center;
		}
		if (regulationType == YFP.O(-745915358))
		{
			return ListLevelAlignment.Left;
		}
		if (regulationType == YFP.O(-746005042))
		{
			return ListLevelAlignment.Right;
		}
		// Null or unrecognised values default to Left.
		return ListLevelAlignment.Left;
	}

	internal static global::SUa ParseListType(string d)
	{
		if (d == YFP.O(-746549951))
		{
			return global::SUa.HybridMultiLevel;
		}
		if (d == YFP.O(-746382033))
		{
			return global::SUa.MultiLevel;
		}
		if (d == YFP.O(-746549962))
		{
			return global::SUa.SingleLevel;
		}
		// Null or unrecognised values default to MultiLevel.
		return global::SUa.MultiLevel;
	}

	internal static string GetDefaultNumberFormat(int level)
	{
		switch (level)
		{
			case 0:
				return YFP.O(-746028255);
			case 1:
				return YFP.O(-746046689);
			case 2:
				return YFP.O(-746046720);
			case 3:
				return YFP.O(-745686104);
			case 4:
				return YFP.O(-745686127);
			case 5:
				return YFP.O(-745686118);
			case 6:
				return YFP.O(-746047328);
			case 7:
				return YFP.O(-746047319);
			case 8:
				return YFP.O(-746047342);
			default:
				return null;
		}
	}

	private static int FindLevelIndex(string name)
	{
		// Only six-character names qualify; the last character, '1' to '9', picks the one
		// candidate string the whole name must equal.
		if (name == null || name.Length != 6)
		{
			return -1;
		}
		string expected;
		switch (name[5])
		{
			case '1':
				expected = YFP.O(-746549857);
				break;
			case '2':
				expected = YFP.O(-746547597);
				break;
			case '3':
				expected = YFP.O(-746547616);
				break;
			case '4':
				expected = YFP.O(-746547627);
				break;
			case '5':
				expected = YFP.O(-746547622);
				break;
			case '6':
				expected = YFP.O(-746547633);
				break;
			case '7':
				expected = YFP.O(-746547652);
				break;
			case '8':
				expected = YFP.O(-746547679);
				break;
			case '9':
				expected = YFP.O(-746547690);
				break;
			default:
				return -1;
		}
		if (name != expected)
		{
			return -1;
		}
		// '1' maps to 0 and '9' to 8, matching GetLevelName's indexes.
		return name[5] - '1';
	}
}
