/// <summary>
/// Inverts 16-bit samples in place, replacing each with 0xffff minus its value, across rowCount
/// pixels starting at offset, honoring the given byte order.
/// </summary>
internal sealed class UShortInverter : ArrayTransformBase
{
	readonly int sampleSize = 0;
	readonly int bytesPerPixel = 0;
	readonly bool bigEndian = true;

	public UShortInverter(int pixelBits, int alphaBits, int width, IntRect rect, ByteOrder byteOrder): base(pixelBits, alphaBits, width, rect)
	{
		bytesPerPixel = pixelBits / 8;
		// True for ByteOrder.LittleEndian, where the second byte of each pair holds the high bits.
		bigEndian = (byteOrder == ByteOrder.LittleEndian);
		// Two bytes per sample: 48-bit pixels give bytesPerPixel 6 and sampleSize 3.
		sampleSize = bytesPerPixel / 2;
	}

	protected override void InvertWords(ref int totalBytes, byte[] data, int offset, int rgbOffset, int rowCount)
	{
		int j, i;
		ushort word;
		if (bigEndian)
		{
			for (j = 0; j < rowCount; j++)
			{
				for (i = 0; i < sampleSize; i ++)
				{
					word = (ushort)((data[offset + 2 * i + 1] << 8) | data[offset + 2 * i]);
					// Subtracting from 0xffff flips every bit, e.g. 0x0001 becomes 0xfffe.
					word = (ushort)(0xffff - word);
					data[offset + 2 * i + 1] = (byte)(word >> 8);
					data[offset + 2 * i] = (byte)word;
				}
				offset += bytesPerPixel;
			}
		}
		else
		{
			for (int k = 0; k < rowCount; k++)
			{
				for (i = 0; i < sampleSize; i++)
				{
					word = (ushort)((data[offset + 2 * i] << 8) | data[offset + 2 * i + 1]);
					word = (ushort)(0xffff - word);
					data[offset + 2 * i] = (byte)(word >> 8);
					data[offset + 2 * i + 1] = (byte)word;
				}
				offset += bytesPerPixel;
			}
		}
		totalBytes = totalBytes + rowCount;
	}
}
