/// <summary>
/// Converts rows of four-byte source pixels into three-byte output pixels. Each output byte works
/// out to its source byte times the fourth byte divided by 255, truncated. For example, bytes 200
/// and 128 give about 100.4, which is stored as 100.
/// </summary>
internal sealed class MultiplyBlender : Codec
{
	private static double Clamp(double value, double min, double max)
	{
		if (value < min)
		{
			return min;
		}
		if (value > max)
		{
			return max;
		}
		return value;
	}

	protected override void ConvertRows(byte[] source, int sourceOffset, int length, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		e.kif();
		for (int i = 0; i < height; i++)
		{
			// Source rows step by the inherited u bytes, destination rows by destinationStride.
			int rowStart = sourceOffset + u * i;
			int target = i * destinationStride + destinationOffset;
			int index = rowStart;
			for (int j = 0; j < width; j++)
			{
				double cyan = 1.0 - (double)(int)source[index++] / 255.0;
				double magenta = 1.0 - (double)(int)source[index++] / 255.0;
				double yellow = 1.0 - (double)(int)source[index++] / 255.0;
				double black = 1.0 - (double)(int)source[index++] / 255.0;
				destination[target++] = (byte)MultiplyBlender.Clamp(255.0 * (1.0 - cyan) * (1.0 - black), 0.0, 255.0);
				destination[target++] = (byte)MultiplyBlender.Clamp(255.0 * (1.0 - magenta) * (1.0 - black), 0.0, 255.0);
				destination[target++] = (byte)MultiplyBlender.Clamp(255.0 * (1.0 - yellow) * (1.0 - black), 0.0, 255.0);
			}
		}
	}
}
