/*
 * Static helpers that test characters against Unicode ranges and turn escaped text back into
 * characters. DecodeHexEscapes and UnescapeHexEntities decode hex escapes in place. StripFontTags
 * replaces named entities and drops "&#" sequences without decoding them.
 */
using System;
using System.Text;

[Tag]
internal static class TextEscapeHelper
{
	public static bool IsCjkIdeograph(char value)
	{
		if (value < '一')
		{
			return false;
		}
		return value <= 195103;
	}

	public static bool ContainsHebrew(string text)
	{
		char[] array = text.ToCharArray();
		foreach (int code in array)
		{
			// 1424 to 1535 is U+0590 to U+05FF, the Unicode Hebrew block.
			if (code >= 1424 && code <= 1535)
			{
				return true;
			}
		}
		return false;
	}

	public static string DecodeHexEscapes(string text, string encodingName)
	{
		while (text.Contains("##"))
		{
			// Each "##" escape is eight chars: the marker, two skipped chars, then four hex digits
			// that give two bytes, decoded with encodingName.
			byte[] bVal = HexToBytes(text.Substring(text.IndexOf("##", StringComparison.Ordinal) + 4, 4));
			string decoded = new string(Encoding.GetEncoding(encodingName).GetChars(bVal));
			// The decoded text goes in before the marker, and the eight escape chars are then
			// removed starting at the marker's new position.
			text = text.Insert(text.IndexOf("##", StringComparison.Ordinal), decoded);
			text = text.Remove(text.IndexOf("##", StringComparison.Ordinal), 8);
		}
		return text;
	}

	private static byte[] HexToBytes(string hex)
	{
		int length = hex.Length;
		byte[] array = new byte[length / 2];
		for (int i = 0; i < length; i += 2)
		{
			// Two hex digits make each byte, so "82A0" gives {0x82, 0xA0}.
			array[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
		}
		return array;
	}

	internal static string UnescapeHexEntities(string text)
	{
		// A null input returns an empty string instead of throwing.
		if (text == null)
		{
			return string.Empty;
		}
		text = text.Replace("&lt;", "<").Replace("&LT;", "<");
		text = text.Replace("&gt;", ">").Replace("&GT;", ">");
		text = text.Replace("&quot;", "\"");
		// Each "&#" entity is 7 chars: "&#", one skipped char, then four hex digits, so "&#x0041"
		// becomes "A".
		while (text.Contains("&#"))
		{
			char c = (char)int.Parse(text.Substring(text.IndexOf("&#", StringComparison.Ordinal) + 3, 4), System.Globalization.NumberStyles.HexNumber);
			string decoded = c.ToString();
			text = text.Insert(text.IndexOf("&#", StringComparison.Ordinal), decoded);
			text = text.Remove(text.IndexOf("&#", StringComparison.Ordinal), 7);
		}
		// "&amp;" is replaced last, so "&amp;lt;" ends as "&lt;" rather than being decoded twice
		// into "<".
		text = text.Replace("&amp;", "&").Replace("&AMP;", "&");
		return text;
	}

	internal static string StripFontTags(string value)
	{
		StringBuilder stringBuilder = new StringBuilder(value);
		// Here "&amp;" is replaced first, so "&amp;lt;" ends as "<".
		stringBuilder.Replace("&amp;", "&").Replace("&AMP;", "&");
		stringBuilder.Replace("&gt;", ">").Replace("&GT;", ">");
		stringBuilder.Replace("&quot;", "\"");
		stringBuilder.Replace("&lt;", "<").Replace("&LT;", "<");
		string text = stringBuilder.ToString();
		int num;
		while ((num = text.IndexOf("&#", StringComparison.Ordinal)) >= 0)
		{
			// Drops "&#" and the next char without decoding the rest; Math.Min stops at the
			// string's end, so a trailing "&#" removes just 2 chars.
			text = text.Remove(num, Math.Min(text.Length - num, 3));
		}
		return text;
	}
}
