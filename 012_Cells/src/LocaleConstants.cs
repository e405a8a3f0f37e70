/*
 * Holds process-wide constants that the static constructor sets once: character pairs, shared
 * boxed values, reference dates and limits. It also holds two settings read from a decoded
 * comma-separated list. ContainsListItem does the whole-entry membership test, and HasConfigEntry
 * applies it to that same list for any name.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

internal sealed class LocaleConstants
{
	internal static readonly char[] EraChars;
	internal static readonly char[] AmChars;
	internal static readonly char[] PmChars;
	internal static readonly double[] Factors;
	internal static object TrueValue;
	internal static object FalseValue;
	internal static object ZeroValue;
	internal static object ZeroDouble;
	internal static object OneDouble;
	internal static object MinusOne;
	internal static int SixtyThousand;
	internal static int HundredThousand;
	internal static readonly DateTime March1900;
	internal static readonly DateTime Mac1904Epoch;
	internal static readonly DateTime OleEpoch;
	internal static readonly DateTime Epoch1899End;
	internal static readonly int MaxExcelDate;
	internal static readonly int MaxExcelDate1904;
	internal static readonly DateTime Epoch1980;
	public static readonly NameVisibility ToggleFlag;
	public static readonly bool OptionEnabled;

	/// <summary>
	/// Runs once before first use. The boxed fields let callers reuse one object for true, false,
	/// 0, 0.0, 1.0 and -1 instead of boxing each time. Factors starts as two zeros.
	/// </summary>
	static LocaleConstants()
	{
		char[] array = new char[]
		{
			'平',
			'成'
		};
		char[] array2 = new char[]
		{
			'上',
			'午'
		};
		char[] array3 = new char[]
		{
			'下',
			'午'
		};
		LocaleConstants.EraChars = array;
		LocaleConstants.AmChars = array2;
		LocaleConstants.PmChars = array3;
		LocaleConstants.Factors = new double[2];
		LocaleConstants.TrueValue = true;
		LocaleConstants.FalseValue = false;
		LocaleConstants.ZeroValue = 0;
		LocaleConstants.ZeroDouble = 0.0;
		LocaleConstants.OneDouble = 1.0;
		LocaleConstants.MinusOne = -1;
		LocaleConstants.SixtyThousand = 60000;
		LocaleConstants.HundredThousand = 100000;
		LocaleConstants.March1900 = new DateTime(1900, 3, 1);
		LocaleConstants.Mac1904Epoch = new DateTime(1904, 1, 1);
		LocaleConstants.OleEpoch = new DateTime(1899, 12, 30);
		LocaleConstants.Epoch1899End = new DateTime(1899, 12, 31);
		LocaleConstants.MaxExcelDate = 2958466;
		LocaleConstants.MaxExcelDate1904 = 2957004;
		LocaleConstants.Epoch1980 = new DateTime(1980, 1, 1);
		// Both settings are computed once here, whereas HasConfigEntry decodes and searches the
		// list again on every call.
		LocaleConstants.ToggleFlag = LocaleConstants.ContainsListItem(StringDecoder.Decode(StringPool.Lookup(-187700041)), StringPool.Lookup(-187700088)) ? NameVisibility.Visible : NameVisibility.Hidden;
		LocaleConstants.OptionEnabled = LocaleConstants.ContainsListItem(StringDecoder.Decode(StringPool.Lookup(-187700041)), StringPool.Lookup(-187699359));
	}

	internal static bool HasConfigEntry(string text)
	{
		string text2 = StringDecoder.Decode(StringPool.Lookup(-187700041));
		return LocaleConstants.ContainsListItem(text2, text);
	}

	/// <summary>
	/// True when text2 is a whole entry in the comma-separated text, with no spaces around commas.
	/// A null list gives false, and a null item throws on Length. Every occurrence is checked, so
	/// "ab,xab,b" for "b"… matches via EndsWith, while a prefix-only hit
	/// like "a,bc" for "b" fails.
	/// </summary>
	internal static bool ContainsListItem(string text, string text2)
	{
		if (text == null)
		{
			return false;
		}
		// An exact match covers a one-entry list. Otherwise only a list longer than the item can
		// contain it, so an equal-length or shorter list falls through to false.
		if (text == text2)
		{
			return true;
		}
		if (text.Length > text2.Length)
		{
			if (text.StartsWith(text2) && text[text2.Length] == ',')
			{
				return true;
			}
			if (text.EndsWith(text2) && text[text.Length - text2.Length - 1] == ',')
			{
				return true;
			}
			// This loop finds middle entries. For "a,b,c" and "b", IndexOf gives 2, and text[1]
			// and text[3] are both commas, so the result is true. Searching again from num+1 lets
			// a hit inside a longer entry be skipped. In "ab,b,c", the hit at 1 fails because
			// text[0] is 'a', and the next hit at 3 succeeds.
			int num = text.IndexOf(text2);
			while (num >= 0 && num < text.Length)
			{
				if (num > 0 && text[num - 1] == ',' && num + text2.Length < text.Length && text[num + text2.Length] == ',')
				{
					return true;
				}
				num = text.IndexOf(text2, num + 1);
			}
		}
		return false;
	}
} // class LocaleConstants
