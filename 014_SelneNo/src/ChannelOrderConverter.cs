/// <summary>
/// Copies height rows of width 3-byte pixels, reversing each pixel from blue, green, red to red,
/// green, blue. Source rows start at index + ckbn * y and destination rows at y *
/// normalScanlineStride + destStride.
/// </summary>
internal sealed class ChannelOrderConverter : RowConverterBase
{
	protected override void ReorderChannelRows(byte[] src, int index, int scanlineStride, int width, int height, byte[] intData, int destStride, int normalScanlineStride)
	{
		int destIdx;
		int c;
		int x;
		for (int y = 0; y < height; y++)
		{
			int sourceCounter = index + ckbn * y;
			destIdx = y * normalScanlineStride + destStride;
			c = sourceCounter;
			x = 0;
			while (x < width)
			{
				byte blue = src[c++];
				byte green = src[c++];
				byte red = src[c++];

				intData[destIdx++] = red;
				intData[destIdx++] = green;
				intData[destIdx++] = blue;

				x++;
			}
		}
	}
}
