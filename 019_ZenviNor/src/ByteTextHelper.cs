/*
 * Converts between bytes and strings, and tests byte arrays for a given byte sequence at one
 * offset or anywhere.
 */
using System;
using System.Text.RegularExpressions;

using Encoding = System.Text.Encoding;

using Regex = System.Text.RegularExpressions.Regex;

internal sealed class ByteTextHelper
{
	public static string DecodeAscii(byte[] b)
	{
        // Decodes as ASCII, swaps one literal substring, then applies two regex replacements in
        // turn, both using the same replacement string.
        return Regex.Replace(
			Regex.Replace(Encoding.ASCII.GetString(b).Replace(ResourceStrings2.GetString(-923292694), ResourceStrings2.GetString(-923706054)), ResourceStrings2.GetString(-923706111), ResourceStrings2.GetString(-923318997)),
			ResourceStrings2.GetString(-923706084), ResourceStrings2.GetString(-923318997));
	}
	public static string ToLatin1String(byte[] b)
	{
		char[] input = new char[b.Length];
		// Each byte becomes the char with the same code, 0 to 255.
		for (int i = 0; i < b.Length; ++i)
			input[i] = (char)b[i];
		return new string(input);
	}
	public static byte[] ToLatin1Bytes(string s)
	{
		byte[] data = new byte[s.Length];
		// Only the low eight bits of each char are kept.
		for (int i = 0; i < s.Length; ++i)
			data[i] = (byte)s[i];
		return data;
	}
	public static bool IsSequenceMatch(byte[] buffer, byte[] magic)
	{
		// With equal lengths only offset 0 can pass MatchesAt, so this acts as a whole-array
		// equality test; two empty arrays give false.
		if (buffer.Length != magic.Length)
			return false;
		for (int i = 0; i < buffer.Length; ++i)
		{
			if (MatchesAt(buffer, i, magic))
				return true;
		}
		return false;
	}
	public static bool ContainsSequence(byte[] buffer, byte[] magic)
	{
		// An empty magic matches at offset 0 of any non-empty buffer, while an empty buffer always
		// gives false.
		for (int i = 0; i < buffer.Length; ++i)
		{
			if (MatchesAt(buffer, i, magic))
				return true;
		}
		return false;
	}
	public static bool MatchesAt(byte[] buffer, int i, byte[] magic)
	{
		// Rejects offsets where magic would run past the end, e.g. i=3 with magic length 2 and
		// buffer length 4.
		if (i + magic.Length > buffer.Length)
			return false;
		for (int j = i; j < i + magic.Length; ++j)
		{
			if (buffer[j] != magic[j - i])
				return false;
		}
		return true;
	}
}
