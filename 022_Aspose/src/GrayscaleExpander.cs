/// <summary>
/// Expands two-byte source pixels to three-byte output by copying each pixel's first byte into all
/// three slots and skipping the second; e.g. bytes [a,b,c,d] become [a,a,a,c,c,c].
/// </summary>
internal sealed class GrayscaleExpander : PixelConverterBase
{
	public GrayscaleExpander()
	{
	}

	protected override void ConvertRow(byte[] sourceBuffer, int sourceStart, int sourceStride, int width, int height, byte[] resultData, int target, int destStride)
	{
		for (int i = 0; i < height; i++)
		{
			int num = sourceStart + rowStride * i;
			int num2 = i * destStride + target;
			for (int j = 0; j < width; j++)
			{
				byte b = (resultData[num2++] = sourceBuffer[num]);
				resultData[num2++] = b;
				resultData[num2++] = b;
				num += 2;
			}
		}
	}
}
