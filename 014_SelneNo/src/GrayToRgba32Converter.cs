/// <summary>
/// Replicates one gray byte into three channels and adds an opaque alpha of 255.
/// </summary>
internal sealed class GrayToRgba32Converter : PixelRowConverter3
{
	protected override void ConvertPixels(byte[] src, int startIndex, int srcStride, int width, int height, byte[] dst, int dstStartIndex, int dstStride)
	{
		for (int i = 0; i < height; i++)
		{
			int num = startIndex + TargetStride * i;
			int num2 = dstStartIndex + i * dstStride;
			for (int j = 0; j < width; j++)
			{
				int num3 = j + num;
				byte b = src[num3];
				dst[num2++] = b;
				dst[num2++] = b;
				dst[num2++] = b;
				dst[num2++] = byte.MaxValue;
			}
		}
	}
}
