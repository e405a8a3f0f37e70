/*
 * Maps a character buffer to a value by scanning a fixed pair sequence, which yields one decoded
 * pair, and returning the value of the first key that agrees with the buffer; cloning throws.
 */
using System;
using System.Collections.Generic;

internal sealed class KeyValueLookup : BaseValue
{
	public static readonly byte[] PrimaryKeyBytes;

	public static readonly byte[] SecondaryKeyBytes;

	public static string FindByPrefix(CharBuffer buffer)
	{
		foreach (KeyValuePair<string, string> keyValuePair in KeyValueLookup.EnumeratePairs())
		{
			bool matches = true;
			// Only min(key length, buffer length) characters are compared, so a 3-character buffer
			// equal to the first 3 characters of a 5-character key counts as a match.
			for (int i = 0; i < Math.Min(keyValuePair.Key.Length, buffer.Length()); i++)
			{
				bool differs = keyValuePair.Key[i] != buffer[i];
				if (differs)
				{
					matches = false;
					break;
				}
			}
			if (matches)
			{
				return keyValuePair.Value;
			}
		}
		return null;
	}

	public static IEnumerable<KeyValuePair<string, string>> EnumeratePairs()
	{
		yield return new KeyValuePair<string, string>(StringDecoder.DecodeString(312942959), StringDecoder.DecodeString(312942947));
	}

	public override BaseValue CloneNode()
	{
		throw new NotSupportedException();
	}
}
