/*
 * Helpers for scanning raw bytes: ASCII decoding with fixed replacements applied in sequence,
 * one-to-one byte and char conversion, and byte-pattern matching.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

internal sealed class ScannerUtils
{
	public ScannerUtils()
	{
	}

	public static string NormalizeAsciiLines(byte[] bytes)
	{
		// Encoding.ASCII turns each byte above 0x7F into a question mark.
		string text = Encoding.ASCII.GetString(bytes);
		text = text.Replace(StringTable.GetString(1523033245), StringTable.GetString(1522876510));
		text = Regex.Replace(text, StringTable.GetString(1522876481), StringTable.GetString(1522884086));
		text = Regex.Replace(text, StringTable.GetString(1522876476), StringTable.GetString(1522884086));
		return text;
	}

	public static string BytesToString(byte[] bytes)
	{
		char[] chars = new char[bytes.Length];
		for (int i = 0; i < bytes.Length; i++)
		{
			chars[i] = (char)bytes[i];
		}
		return new string(chars);
	}

	public static byte[] StringToBytes(string str)
	{
		byte[] bytes = new byte[str.Length];
		for (int i = 0; i < str.Length; i++)
		{
			// The cast keeps only the low 8 bits, so char 0x141 becomes byte 0x41.
			bytes[i] = (byte)str[i];
		}
		return bytes;
	}

	public static bool ContainsSequence(byte[] bytes, byte[] b)
	{
		// Arrays of different lengths are rejected up front, so only a full match at index 0 can
		// return true.
		if (bytes.Length != b.Length)
		{
			return false;
		}
		for (int i = 0; i < bytes.Length; i++)
		{
			if (MatchesAt(bytes, i, b))
			{
				return true;
			}
		}
		return false;
	}

	public static bool ContainsPattern(byte[] bytes, byte[] b)
	{
		// With an empty pattern this returns true for any non-empty array and false for an empty
		// one.
		for (int i = 0; i < bytes.Length; i++)
		{
			if (MatchesAt(bytes, i, b))
			{
				return true;
			}
		}
		return false;
	}

	public static bool MatchesAt(byte[] bytes, int pos, byte[] b)
	{
		// Rejects a pattern that would run past the end; an empty pattern matches at any pos up to
		// the array length.
		if (pos + b.Length > bytes.Length)
		{
			return false;
		}
		for (int i = pos; i < pos + b.Length; i++)
		{
			if (bytes[i] != b[i - pos])
			{
				return false;
			}
		}
		return true;
	}
}
