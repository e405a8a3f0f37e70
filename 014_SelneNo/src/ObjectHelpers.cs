/*
 * Small shared helpers for loose equality, value formatting, byte-array ordering, colon splitting
 * and regex flag parsing.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text.RegularExpressions;

internal static class ObjectHelpers
{
	/// <summary>
	/// Calls are removed from builds without DEBUG, and the attribute lets nullable analysis treat
	/// A_0 as true afterwards.
	/// </summary>
	[Conditional("DEBUG")]
	public static void Assert([DoesNotReturnIf(false)] bool A_0, string A_1)
	{
	}

	public static bool AreEqual(object A_0, object A_1)
	{
		if (A_0 == A_1)
		{
			return true;
		}
		if (A_0 == null || A_1 == null)
		{
			return false;
		}
		// Mixed types compare as decimals when both count as integers, and approximately as
		// doubles when both are float, double or decimal. Any other mix is unequal.
		if (A_0.GetType() != A_1.GetType())
		{
			if (TypeCodeResolver.IsInteger(A_0) && TypeCodeResolver.IsInteger(A_1))
			{
				return Convert.ToDecimal(A_0, CultureInfo.CurrentCulture).Equals(Convert.ToDecimal(A_1, CultureInfo.CurrentCulture));
			}
			if ((A_0 is double || A_0 is float || A_0 is decimal) && (A_1 is double || A_1 is float || A_1 is decimal))
			{
				return HexDigits.ApproxEquals(Convert.ToDouble(A_0, CultureInfo.CurrentCulture), Convert.ToDouble(A_1, CultureInfo.CurrentCulture));
			}
			return false;
		}
		return A_0.Equals(A_1);
	}

	public static ArgumentOutOfRangeException CreateOutOfRange(string A_0, object A_1, string A_2)
	{
		// The message is the caller's text, then a newline, then a formatted line holding the
		// value.
		string message = A_2 + Environment.NewLine + StringHelper.Format(StringTable.GetString(1523325578), CultureInfo.InvariantCulture, A_1);
		return new ArgumentOutOfRangeException(A_0, message);
	}

	public static string FormatValue(object A_0)
	{
		if (A_0 == null)
		{
			return StringTable.GetString(1523573546);
		}
		string text = A_0 as string;
		if (text == null)
		{
			return A_0.ToString();
		}
		return StringTable.GetString(1522944746) + text + StringTable.GetString(1522944746);
	}

	public static int CompareBytes(byte[] A_0, byte[] A_1)
	{
		// Length decides first, so {9} sorts before {0, 0}, and equal lengths compare byte by
		// byte. Null arrays throw.
		int lengthComparison = A_0.Length.CompareTo(A_1.Length);
		if (lengthComparison != 0)
		{
			return lengthComparison;
		}
		for (int i = 0; i < A_0.Length; i++)
		{
			int comparison = A_0[i].CompareTo(A_1[i]);
			if (comparison != 0)
			{
				return comparison;
			}
		}
		return 0;
	}

	public static string GetScheme(string A_0)
	{
		string scheme;
		string path;
		SplitAtColon(A_0, out scheme, out path);
		return scheme;
	}

	public static string GetPath(string A_0)
	{
		string scheme;
		string path;
		SplitAtColon(A_0, out scheme, out path);
		return path;
	}

	public static void SplitAtColon(string A_0, out string A_1, out string A_2)
	{
		// Only the first colon splits, so "a:b:c" gives "a" and "b:c". With no colon, a leading
		// one or a trailing one, the scheme is null and the path is the whole input.
		int index = A_0.IndexOf(':');
		if (index == -1 || index == 0 || A_0.Length - 1 == index)
		{
			A_1 = null;
			A_2 = A_0;
			return;
		}
		A_1 = A_0.Substring(0, index);
		A_2 = A_0.Substring(index + 1);
	}

	internal static RegexOptions ParseRegexOptions(string A_0)
	{
		RegexOptions options = RegexOptions.None;
		for (int i = 0; i < A_0.Length; i++)
		{
			switch (A_0[i])
			{
			// Unlisted letters are ignored, and repeats are harmless because the flags are ORed.
			case 'i':
				options |= RegexOptions.IgnoreCase;
				break;
			case 'm':
				options |= RegexOptions.Multiline;
				break;
			case 's':
				options |= RegexOptions.Singleline;
				break;
			case 'x':
				options |= RegexOptions.ExplicitCapture;
				break;
			}
		}
		return options;
	}
}
