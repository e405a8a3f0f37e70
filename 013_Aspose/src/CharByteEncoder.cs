/*
 * Encodes a character as one byte when it is below 0x80; otherwise as the two big-endian bytes of
 * its charCodes entry, or as two zero bytes when it has no entry.
 */
using System.Collections.Generic;

internal sealed partial class CharByteEncoder
{
	private static readonly Dictionary<char, ushort> charCodes;

	public static byte[] Encode(char character)
	{
		if (character < '\u0080')
		{
			return new byte[1] { (byte)character };
		}
		if (charCodes.TryGetValue(character, out var value))
		{
			return new byte[2]
			{
				(byte)(value >> 8),
				(byte)value
			};
		}
		return new byte[2];
	}
}
