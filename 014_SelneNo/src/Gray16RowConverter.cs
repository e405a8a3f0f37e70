/// <summary>
/// Turns RGB-style pixels into 16-bit gray. Channels are read at the offsets and with the PixelStep
/// that InitializeTables prepares, so InitializeTables must run before any row is converted.
/// </summary>
internal sealed class Gray16RowConverter : Gray16ConverterBase
{
	protected sealed override void ConvertRow(byte[] source, int sourceOffset, int startBit, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
	{
		int destIndex;
		int row;
		for (row = 0; row < rows; row++)
		{
			var rowStart = sourceOffset + this.SourceStride * row;
			var destRowStart = row * destinationStride + destinationOffset;
			destIndex = destRowStart;
			int srcIndex, x;
			// With 8-bit sources (BitShift 8) the gray value is multiplied by 256.
			var scale = 1 << this.BitShift;
			srcIndex = rowStart;
			for (x = 0; x < width; x++)
			{
				var red = source[srcIndex + this.RedOffset];
				var green = source[srcIndex + this.GreenOffset];
				var blue = source[srcIndex + this.BlueOffset];
				// The luma is truncated to an integer before scaling. With BitShift 8 the low
				// output byte is therefore always zero, and the high byte holds the 8-bit gray.
				var gray = (int)(0.2126 * red + 0.7152 * green + 0.0722 * blue) * scale;
				destination[destIndex++] = (byte)gray;
				// Written little-endian.
				destination[destIndex++] = (byte)(gray >> 8);
				srcIndex += this.PixelStep;
			}
		}
	}

	protected sealed override void InitializeTables()
	{
		base.InitializeTables();
		this.InitializeChannelOffsets(this.SourceFormat);
		// 24 bits per pixel give 8 - 0 = 8. 12 bits give 8 - 4 = 4.
		this.BitShift = 8 - (this.SourceFormat.BitsPerPixel % 8);
	}
}
