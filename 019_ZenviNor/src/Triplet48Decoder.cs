/// <summary>
/// Decodes each six bytes as three big-endian 16-bit values packed into the low 48 bits of a long,
/// with the upper 16 bits set to ones; trailing bytes beyond a multiple of six are ignored.
/// </summary>
internal sealed class Triplet48Decoder : RasterDrawerBase
{
	protected override long[] DecodeLongs(byte[] data)
	{
		int length = data.Length;
		long[] result = new long[length / 6];
		int index = 0;
		for (int i = 0; i + 5 < length; i += 6)
		{
			long first = data[i] << 8 | data[i + 1];
			long second = data[i + 2] << 8 | data[i + 3];
			long third = data[i + 4] << 8 | data[i + 5];
			// Example: bytes 00 01 00 02 00 03 give first 1, second 2 and third 3, packed with all
			// upper 16 bits set.
			result[index++] = -281474976710656L | first << 32 | second << 16 | third;
		}
		return result;
	}
}
