/// <summary>
/// Writes one byte per three-byte pixel: 0.2126 times the third byte, plus 0.7152 times the second
/// and 0.0722 times the first, truncated. For example, (0,100,0) gives 71.
/// </summary>
internal sealed class Rgb24ToGrayscaleConverter : PixelRowConverter3
{
	protected override void ConvertPixels(byte[] src, int startIndex, int srcStride, int width, int height, byte[] dst, int dstStartIndex, int dstStride)
	{
		for (int i = 0; i < height; i++)
		{
			int num = startIndex + TargetStride * i;
			int num2 = i * dstStride + dstStartIndex;
			int num3 = num;
			for (int j = 0; j < width; j++)
			{
				byte b = src[num3++];
				byte b2 = src[num3++];
				byte b3 = src[num3++];
				dst[num2++] = (byte)(0.2126 * (double)(int)b3 + 0.7152 * (double)(int)b2 + 0.0722 * (double)(int)b);
			}
		}
	}
}
