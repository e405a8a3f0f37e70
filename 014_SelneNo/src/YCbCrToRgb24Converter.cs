/// <summary>
/// Builds three output bytes per three-byte pixel. Each one sums three entries of the base Table,
/// indexed by the source bytes at offsets that are multiples of 256, and drops 16 fractional bits.
/// The third source byte indexes the segments at 0, 768 and 1280.
/// </summary>
internal sealed class YCbCrToRgb24Converter : YCbCrTableBase
{
	protected override void ConvertPixels(byte[] src, int startIndex, int srcStride, int width, int height, byte[] dst, int dstStartIndex, int dstStride)
	{
		for (int i = 0; i < height; i++)
		{
			int num2 = startIndex + TargetStride * i;
			int num = i * dstStride + dstStartIndex;
			for (int j = 0; j < width; j++)
			{
				byte b = src[num2++];
				byte b2 = src[num2++];
				byte b3 = src[num2++];
				dst[num++] = (byte)((Table[b3] + Table[b2 + 256] + Table[b + 512]) >> 16);
				dst[num++] = (byte)((Table[b3 + 768] + Table[b2 + 1024] + Table[b + 1280]) >> 16);
				dst[num++] = (byte)((Table[b3 + 1280] + Table[b2 + 1536] + Table[b + 1792]) >> 16);
			}
		}
	}
}
