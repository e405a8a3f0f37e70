/*
 * Static helpers that detect scripts in strings and clean them. They can spot a Hebrew character,
 * expand hex-encoded segments through a named encoding, apply a chain of substring replacements,
 * and keep only characters from an allowed set. Every marker and replacement string comes from
 * ResourceStrings2.
 */
using System;
using System.Text;

internal static class TextHelpers2 {
	
	public static  bool IsCjkChar(char value) {
		return value >= 19968U && value <= 195103U;
	}
	
	
	public static  bool ContainsHebrew(string text) {
		for (int i = 0; i < text.Length; i += 1) {
			int code = Convert.ToInt32(text[i]);
			// 1424 to 1535 is the Unicode Hebrew block, U+0590 to U+05FF; an empty string returns
			// false.
			if (code >= 1424 && code <= 1535) {
				return true;
			}
		}
		return false;
	}
	
	
	public static  string ReplaceEncodedSegments(string text,string encodingName) {
		// Each pass reads four hex digits starting four characters past the first marker and
		// decodes the two resulting bytes with the named encoding. It inserts that text before the
		// marker, then removes eight characters from the marker's new position.
		while (text.Contains(ResourceStrings2.GetString(-923310149))) {
			// Fewer than four characters after that offset make Substring throw
			// ArgumentOutOfRangeException, and non-hex digits make Convert.ToByte throw
			// FormatException.
			byte[] bytes = HexToBytes(text.Substring((text.IndexOf(ResourceStrings2.GetString(-923310149),StringComparison.Ordinal) + 4),4));
			string decoded = new string(Encoding.GetEncoding(encodingName).GetChars(bytes));
			text = text.Insert(text.IndexOf(ResourceStrings2.GetString(-923310149),StringComparison.Ordinal),decoded);
			text = text.Remove(text.IndexOf(ResourceStrings2.GetString(-923310149),StringComparison.Ordinal),8);
		}
		return text;
	}
	
	
	private static  byte[] HexToBytes(string hex) {
		int length = hex.Length;
		// Expects an even length: "4E2D" yields the bytes 0x4E and 0x2D, while an odd length makes
		// the last Substring throw.
		byte[] result = new byte[(length / 2)];
		for (int i = 0; i < length; i += 2) {
			result[(i / 2)] = Convert.ToByte(hex.Substring(i,2),16);
		}
		return result;
	}
	
	
	internal static  string RemoveMarkers(string text) {
		var builder = new StringBuilder(text);
		// The same replacement chain as NormalizeText runs first, so marker removal sees its
		// output.
		builder.Replace(ResourceStrings2.GetString(-923310278),ResourceStrings2.GetString(-923310189)).Replace(ResourceStrings2.GetString(-923310336),ResourceStrings2.GetString(-923310189));
		builder.Replace(ResourceStrings2.GetString(-923310314),ResourceStrings2.GetString(-923310246)).Replace(ResourceStrings2.GetString(-923310308),ResourceStrings2.GetString(-923310246));
		builder.Replace(ResourceStrings2.GetString(-923305758),ResourceStrings2.GetString(-923332447));
		builder.Replace(ResourceStrings2.GetString(-923305752),ResourceStrings2.GetString(-923310210)).Replace(ResourceStrings2.GetString(-923305730),ResourceStrings2.GetString(-923310210));
		string result = builder.ToString();
		
		int index;
		while ((index = result.IndexOf(ResourceStrings2.GetString(-923305788),StringComparison.Ordinal)) >= 0) {
			// Removes the match together with the characters after it, three characters in all, or
			// fewer at the end of the string.
			result = result.Remove(index,Math.Min(result.Length - index,3));
		}
		return result;
	}
	
	
	internal static  string NormalizeText(string text) {
		// The steps run in order, so each later replacement sees the output of the earlier ones.
		var builder = new StringBuilder(text);
		builder.Replace(ResourceStrings2.GetString(-923310278),ResourceStrings2.GetString(-923310189)).Replace(ResourceStrings2.GetString(-923310336),ResourceStrings2.GetString(-923310189));
		builder.Replace(ResourceStrings2.GetString(-923310314),ResourceStrings2.GetString(-923310246)).Replace(ResourceStrings2.GetString(-923310308),ResourceStrings2.GetString(-923310246));
		builder.Replace(ResourceStrings2.GetString(-923305758),ResourceStrings2.GetString(-923332447));
		builder.Replace(ResourceStrings2.GetString(-923305752),ResourceStrings2.GetString(-923310210)).Replace(ResourceStrings2.GetString(-923305730),ResourceStrings2.GetString(-923310210));
		return builder.ToString();
	}
	
	
	internal static  string FilterAllowedChars(string text) {
		var allowed = ResourceStrings2.GetString(-923305781);
		string result = text;
		string source = text;
		
		// Loops over the original text, and each disallowed character removes all its copies from
		// the result. Order is kept: with only digits allowed, "a1b2a" becomes "12".
		for (int i = 0; (i < source.Length); i += 1) {
			
			char current = source[i];
			if (allowed.IndexOf(current) == -1) {
				result = result.Replace(current.ToString(),string.Empty);
			}
		}
		return result;
	}
}
