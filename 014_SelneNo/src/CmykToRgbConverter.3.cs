/// <summary>
/// Turns four-byte pixels into three bytes: output k is source byte 2 - k times the fourth byte,
/// divided by 255 and clamped to 0..255, so the first three bytes come out in reverse order.
/// </summary>
internal sealed class CmykToRgbConverter : RowConverterBase
{
	protected override void ConvertScanline(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		int rowStart = sourceOffset;
		for (int i = 0; i < height; i++)
		{
			int outputIndex = i * destinationStride + destinationOffset;
			int inputIndex = rowStart;
			for (int j = 0; j < width; j++)
			{
				double cyan = 1.0 - (double)source[inputIndex++] / 255.0;
				double magenta = 1.0 - (double)source[inputIndex++] / 255.0;
				double yellow = 1.0 - (double)source[inputIndex++] / 255.0;
				double black = 1.0 - (double)source[inputIndex++] / 255.0;
				// Example: source bytes 0, 255, 255, 255 give 255, 255, 0.
				destination[outputIndex++] = (byte)System.Math.Max(0.0, System.Math.Min(255.0, 255.0 * (1.0 - yellow) * (1.0 - black)));
				destination[outputIndex++] = (byte)System.Math.Max(0.0, System.Math.Min(255.0, 255.0 * (1.0 - magenta) * (1.0 - black)));
				destination[outputIndex++] = (byte)System.Math.Max(0.0, System.Math.Min(255.0, 255.0 * (1.0 - cyan) * (1.0 - black)));
			}
			rowStart += ckbn;
		}
	}
}
