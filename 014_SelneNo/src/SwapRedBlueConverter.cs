/// <summary>
/// Swaps the first and third bytes of each four-byte pixel and leaves the second and fourth in
/// place. Source rows step by TargetStride and destination rows by dstStride.
/// </summary>
internal sealed class SwapRedBlueConverter : PixelRowConverter3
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
				byte b4 = src[num3++];
				dst[num2++] = b3;
				dst[num2++] = b2;
				dst[num2++] = b;
				dst[num2++] = b4;
			}
		}
	}
}
