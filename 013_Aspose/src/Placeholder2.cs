/*
 * Decodes big-endian two-byte codes into text through codeMap, substituting U+FFFD for any code
 * not in the map.
 */
using System.Collections.Generic;
using System.Text;

sealed partial class Placeholder2
{
	private static readonly Dictionary<ushort, char> codeMap;

	public static string Decode(byte[] data, int offset, int length)
	{
		StringBuilder sb = new StringBuilder(length / 2);
		int i = offset;
		// A lone trailing byte is ignored: a length of 5 yields two characters.
		while (i + 1 < offset + length)
		{
			// For example, bytes 0x12 and 0x34 form code 0x1234.
			ushort code = (ushort) ((data[i] << 8) | data[i + 1]);
			char c;
			sb.Append(codeMap.TryGetValue(code, out c) ? c : '\uFFFD');
			i += 2;
		}
		return sb.ToString();
	}
}
