/*
 * String helpers for text decoding: a Hebrew-range test, expansion of hex-coded character escapes,
 * and fixed replacement tables. DecodeEncodedChars and UnescapeText follow the same pattern. Each
 * finds the first marker, decodes the hex digits after it and inserts the result before it, then
 * removes the marker with its digits, repeating until no marker is left.
 */
using System;
using System.Globalization;
using System.Text;

[Label]
internal static class TextEscapeHelper
{
	public static bool IsCjkIdeograph(char ch)
	{
		return ch >= '\u4E00' && ch <= 195103;
	}

	/// <summary>
	/// Tests for any char in U+0590..U+05FF, the Unicode Hebrew block, and returns at the first one
	/// found; empty text gives false.
	/// </summary>
	public static bool ContainsHebrew(string text)
	{
		string value = text;
		foreach (char c in value)
		{
			int code = Convert.ToInt32(c);
			if (code >= 1424 && code <= 1535)
			{
				return true;
			}
		}
		return false;
	}

	public static string DecodeEncodedChars(string text, string encodingName)
	{
		// Each pass consumes one eight-character span starting at the marker, whose last four
		// characters are hex digits. For example, a span ending in 4E2D becomes the bytes 0x4E and
		// 0x2D, which are decoded with the encoding named by encodingName.
		while (text.Contains(StringTable.GetString(1522677891)))
		{
			byte[] bytes = HexToBytes(text.Substring(text.IndexOf(StringTable.GetString(1522677891), StringComparison.Ordinal) + 4, 4));
			string value = new string(Encoding.GetEncoding(encodingName).GetChars(bytes));
			text = text.Insert(text.IndexOf(StringTable.GetString(1522677891), StringComparison.Ordinal), value);
			text = text.Remove(text.IndexOf(StringTable.GetString(1522677891), StringComparison.Ordinal), 8);
		}
		return text;
	}

	/// <summary>
	/// Turns pairs of hex digits into bytes, for example "4E2D" into {0x4E, 0x2D}. An odd length
	/// makes the last Substring throw, and a non-hex digit makes Convert.ToByte throw
	/// FormatException.
	/// </summary>
	private static byte[] HexToBytes(string hex)
	{
		int length = hex.Length;
		byte[] bytes = new byte[length / 2];
		for (int i = 0; i < length; i += 2)
		{
			bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
		}
		return bytes;
	}

	internal static string UnescapeText(string text)
	{
		if (text == null)
		{
			return string.Empty;
		}
		text = text.Replace(StringTable.GetString(1522678645), StringTable.GetString(1522679743)).Replace(StringTable.GetString(1522678651), StringTable.GetString(1522679743));
		text = text.Replace(StringTable.GetString(1522678633), StringTable.GetString(1522678623)).Replace(StringTable.GetString(1522678599), StringTable.GetString(1522678623));
		text = text.Replace(StringTable.GetString(1522678581), StringTable.GetString(1522678587)).Replace(StringTable.GetString(1522678563), StringTable.GetString(1522678587));
		// This replacement produces the marker that the loop below expands, so it must stay before
		// the loop.
		text = text.Replace(StringTable.GetString(1522678545), StringTable.GetString(1522679307));
		while (text.Contains(StringTable.GetString(1522679307)))
		{
			// Reads four hex digits starting three characters after the marker, so 00E9 becomes
			// char U+00E9. The whole seven-character span is removed afterwards.
			char c = (char)int.Parse(text.Substring(text.IndexOf(StringTable.GetString(1522679307), StringComparison.Ordinal) + 3, 4), NumberStyles.HexNumber);
			string value = c.ToString();
			text = text.Insert(text.IndexOf(StringTable.GetString(1522679307), StringComparison.Ordinal), value);
			text = text.Remove(text.IndexOf(StringTable.GetString(1522679307), StringComparison.Ordinal), 7);
		}
		return text;
	}

	/// <summary>
	/// Applies fixed pairwise replacements, then removes every occurrence of a marker. Each removal
	/// takes three characters from the marker's start, clamped at the end of the string.
	/// </summary>
	internal static string StripMarkup(string text)
	{
		StringBuilder stringBuilder = new StringBuilder(text);
		stringBuilder.Replace(StringTable.GetString(1522678555), StringTable.GetString(1522679743)).Replace(StringTable.GetString(1522678541), StringTable.GetString(1522679743));
		stringBuilder.Replace(StringTable.GetString(1522678775), StringTable.GetString(1522678587)).Replace(StringTable.GetString(1522678777), StringTable.GetString(1522678587));
		stringBuilder.Replace(StringTable.GetString(1522678755), StringTable.GetString(1522929370));
		stringBuilder.Replace(StringTable.GetString(1522678741), StringTable.GetString(1522678623)).Replace(StringTable.GetString(1522678751), StringTable.GetString(1522678623));
		string result = stringBuilder.ToString();
		int index;
		while ((index = result.IndexOf(StringTable.GetString(1522678721), StringComparison.Ordinal)) >= 0)
		{
			result = result.Remove(index, Math.Min(result.Length - index, 3));
		}
		return result;
	}
}
