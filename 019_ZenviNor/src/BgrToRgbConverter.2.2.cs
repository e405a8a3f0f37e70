/// <summary>
/// Swaps the first and third byte of every 3-byte pixel, so a B,G,R triple becomes R,G,B. Source
/// rows start Stride bytes apart from offset, and output rows start bufferStride bytes apart from
/// bufferOffset.
/// </summary>
internal sealed class BgrToRgbConverter : ChannelConverterBase
{
	public BgrToRgbConverter()
	{
	}

	protected override void ConvertPixels(byte[] result, int offset, int xStart, int width, int height, byte[] buffer, int bufferOffset, int bufferStride)
	{
		int stride = Stride;
		for (int i = 0; i < height; i++)
		{
			int num = offset + stride * i;
			int num2 = i * bufferStride + bufferOffset;
			for (int j = 0; j < width; j++)
			{
				byte b = result[num++];
				byte b2 = result[num++];
				byte b3 = result[num++];
				buffer[num2++] = b3;
				buffer[num2++] = b2;
				buffer[num2++] = b;
			}
		}
	}
}
