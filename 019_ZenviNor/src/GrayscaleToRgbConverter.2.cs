/// <summary>
/// Expands 2-byte source pixels into 3-byte pixels by copying the first byte into all three outputs
/// and skipping the second byte.
/// </summary>
internal sealed class GrayscaleToRgbConverter : ConverterBase
{
	public GrayscaleToRgbConverter()
	{
	}

	protected override void ConvertPixels(byte[] result, int offset, int xStart, int width, int height, byte[] buffer, int bufferOffset, int bufferStride)
	{
		for (int i = 0; i < height; i++)
		{
			int num = offset + Stride * i;
			int num2 = i * bufferStride + bufferOffset;
			for (int j = 0; j < width; j++)
			{
				byte b = result[num++];
				num++;
				buffer[num2++] = b;
				buffer[num2++] = b;
				buffer[num2++] = b;
			}
		}
	}
}
