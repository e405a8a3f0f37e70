/// <summary>
/// Turns four-byte pixels into one gray byte: each of the first three bytes is multiplied by the
/// fourth and divided by 255, and the three results are summed with weights 0.2126, 0.7152 and
/// 0.0722.
/// </summary>
internal sealed class CmykScanlineConverter : RowConverterBase
{
	protected override void ConvertScanline(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		int outputIndex = 0;
		for (int i = 0; i < height; i++)
		{
			int rowStart = sourceOffset + ckbn * i;
			outputIndex = i * destinationStride + destinationOffset;
			int inputIndex = rowStart;
			for (int j = 0; j < width; j++)
			{
				double cyan = 1.0 - (double)source[inputIndex++] / 255.0;
				double magenta = 1.0 - (double)source[inputIndex++] / 255.0;
				double yellow = 1.0 - (double)source[inputIndex++] / 255.0;
				// Because 1 - black equals the fourth byte over 255, a fourth byte of 0 makes
				// every channel, and so the output, 0.
				double black = 1.0 - (double)source[inputIndex++] / 255.0;
				double red = System.Math.Max(0.0, System.Math.Min(255.0, 255.0 * (1.0 - cyan) * (1.0 - black)));
				double green = System.Math.Max(0.0, System.Math.Min(255.0, 255.0 * (1.0 - magenta) * (1.0 - black)));
				double blue = System.Math.Max(0.0, System.Math.Min(255.0, 255.0 * (1.0 - yellow) * (1.0 - black)));
				destination[outputIndex++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
			}
		}
	}
}
