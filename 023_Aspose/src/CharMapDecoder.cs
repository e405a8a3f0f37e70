/*
 * Turns big-endian 16-bit codes into characters through charMap. E.g. bytes 0x12 0x34 look up code
 * 0x1234. Unmapped codes give U+FFFD, and an odd last byte is skipped.
 */
using System;
using System.Text;
using System.Collections.Generic;

internal sealed partial class CharMapDecoder {

	static readonly Dictionary<UInt16, Char> charMap;

	public static String Decode(Byte[] data, Int32 offset, Int32 count) {
	StringBuilder result = new StringBuilder(count / 2);
	for (Int32 position = offset; position + 1 < offset + count; position += 2) {
	UInt16 code = (UInt16)((data[position] << 8) | data[position + 1]);
	char mapped;
	result.Append(charMap.TryGetValue(code, out mapped) ? mapped : '\uFFFD');
}

	return result.ToString();
	}
}
