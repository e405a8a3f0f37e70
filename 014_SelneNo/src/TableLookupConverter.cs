/// <summary>
/// Converts four-byte pixels to three bytes by table lookup and ignores each fourth byte: every
/// output sums three arjr entries, one per input byte at a fixed offset, and keeps the bits above
/// 16.
/// </summary>
internal sealed class TableLookupConverter : CmykConverterBase
{
	protected override void ConvertScanline(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		int outputIndex = 0;
		for (int i = 0; i < height; i++)
		{
			int rowStart = sourceOffset + ckbn * i;
			outputIndex = i * destinationStride + destinationOffset;
			int inputIndex = rowStart;
			for (int j = 0; j < width; j++)
			{
				byte first = source[inputIndex++];
				byte second = source[inputIndex++];
				byte third = source[inputIndex++];
				inputIndex++;
				// Offsets reach 1792 + 255, so arjr needs at least 2048 entries.
				destination[outputIndex++] = (byte)((arjr[(int)third] + arjr[second + 256] + arjr[first + 512]) >> 16);
				destination[outputIndex++] = (byte)((arjr[third + 768] + arjr[second + 1024] + arjr[first + 1280]) >> 16);
				destination[outputIndex++] = (byte)((arjr[third + 1280] + arjr[second + 1536] + arjr[first + 1792]) >> 16);
			}
		}
	}
}
