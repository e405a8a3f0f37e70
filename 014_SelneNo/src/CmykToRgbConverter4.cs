/// <summary>
/// Converts rows of four-byte C, M, Y, K samples to three-byte RGB. Each row is read from
/// sourceOffset plus SourceStride times the row index and written at destinationOffset plus
/// destinationStride times the row.
/// </summary>
internal sealed class CmykToRgbConverter4 : RowConverterBase
{
	protected sealed override void ConvertRow(byte[] source, int sourceOffset, int startBit, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
	{
		int destIndex;
		for (var row = 0; row < rows; row++)
		{
			var rowStart = sourceOffset + this.SourceStride * row;
			var destRowStart = row * destinationStride + destinationOffset;
			destIndex = destRowStart;
			var srcIndex = rowStart;
			for (var x = 0; x < width; x++)
			{
				// Each byte is inverted here and inverted again in the output formula, so red
				// works out to c * k / 255 on the raw bytes. For example, c = 255 and k = 128 give
				// 128.
				double cyan = 1 - (source[srcIndex++] / 255D);
				double magenta = 1 - (source[srcIndex++] / 255D);
				double yellow = 1 - (source[srcIndex++] / 255D);
				double black = 1 - (source[srcIndex++] / 255D);
				destination[destIndex++] = (byte)Clamp(255 * (1 - cyan) * (1 - black), 0, 255);
				destination[destIndex++] = (byte)Clamp(255 * (1 - magenta) * (1 - black), 0, 255);
				destination[destIndex++] = (byte)Clamp(255 * (1 - yellow) * (1 - black), 0, 255);
			}
		}
	}
	/// <summary>
	/// Limits value to min..max. The products above already lie within 0..255, because each factor
	/// is between 0 and 1.
	/// </summary>
	private static double Clamp(double value, double min, double max)
	{
		var lower = value;
		if (lower < min) return min;
		double upper = value;
		if (upper > max) return max;
		return value;
	}
}
