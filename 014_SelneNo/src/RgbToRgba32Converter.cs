/// <summary>
/// Copies each three-byte pixel unchanged and appends 255 as a fourth byte. Source rows step by
/// TargetStride and destination rows by dstStride.
/// </summary>
internal sealed class RgbToRgba32Converter : PixelRowConverter3
{
	protected override void ConvertPixels(byte[] src, int startIndex, int srcStride, int width, int height, byte[] dst, int dstStartIndex, int dstStride)
	{
		for (int i = 0; i < height; i++)
		{
			int num = startIndex + TargetStride * i;
			int num2 = dstStartIndex + i * dstStride;
			for (int j = 0; j < width; j++)
			{
				int num3 = j * 3 + num;
				byte b = src[num3++];
				byte b2 = src[num3++];
				byte b3 = src[num3];
				dst[num2++] = b;
				dst[num2++] = b2;
				dst[num2++] = b3;
				dst[num2++] = byte.MaxValue;
			}
		}
	}
}
