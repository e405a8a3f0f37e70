/*
 * Static one-line wrappers over string and StringBuilder comparisons and edits, each returning a
 * bool, a string or a char array.
 */
using System;
using System.Globalization;
using System.Text;

#pragma warning disable 1591

internal sealed class StringHelpers
{
	public static bool CompareRegion(string strA, int indexA, string strB, int indexB, int length)
	{
		// Compares using the current culture and returns true only when the length characters from
		// indexA in strA sort equal to those from indexB in strB.
		return string.Compare(strA, indexA, strB, indexB, length) == 0;
	}

	public static bool CompareWithCase(string strA, string strB, bool ignoreCase)
	{
		return string.Compare(strA, strB, ignoreCase) == 0;
	}

	public static bool EqualsIgnoreCase(string strA, string strB)
	{
		return string.Equals(strA, strB, StringComparison.InvariantCultureIgnoreCase);
	}

	public static bool IsSameReference(string strA, string strB)
	{
		// Tests reference identity, not content, so two equal strings built separately give false
		// unless they are the same interned instance.
		return (object)strA == (object)strB;
	}

	public static bool StartsWithIgnoreCase(string text, string value)
	{
		return text.StartsWith(value, true, CultureInfo.InvariantCulture);
	}

	public static bool EndsWithIgnoreCase(string text, string value)
	{
		return text.EndsWith(value, true, CultureInfo.InvariantCulture);
	}

	public static void ReplaceRange(StringBuilder builder, int start, int length, string value)
	{
		// Removes and then inserts at the same start, so "abcdef" with start 1, length 3 and "XY"
		// becomes "aXYef".
		builder.Remove(start, length);
		builder.Insert(start, value);
	}

	public static void ReplaceChars(StringBuilder builder, int start, int length, char[] chars, int charIndex, int charCount)
	{
		builder.Remove(start, length);
		builder.Insert(start, chars, charIndex, charCount);
	}

	public static string Slice(StringBuilder builder, int start, int length)
	{
		// Builds the whole string first and then cuts the slice.
		return builder.ToString().Substring(start, length);
	}

	public static char[] ToCharArray(StringBuilder builder)
	{
		char[] array = new char[builder.Length];
		builder.CopyTo(0, array, 0, array.Length);
		return array;
	}

	public static char[] CopyChars(StringBuilder builder, int start, int length)
	{
		char[] array = new char[length];
		builder.CopyTo(start, array, 0, length);
		return array;
	}
}
