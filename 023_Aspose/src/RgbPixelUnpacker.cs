/// <summary>
/// Converts rows of 8-bit RGB triplets to 32-bit ARGB pixels.
/// </summary>
internal sealed class RgbPixelUnpacker : IndexedDecoder
{
	public RgbPixelUnpacker(SurfaceOwner owner, ByteBuffer buffer, DecodeOptions3 options) : base(owner, buffer, null, options)
	{
	}

	/// <summary>
	/// Converts the 24-bit RGB rows to 32-bit opaque ARGB rows.
	/// </summary>
	/// <param name="destination">The destination buffer.</param>
	/// <param name="source">The source buffer.</param>
	/// <param name="area">The area to convert.</param>
	/// <param name="stride">The source stride in bytes.</param>
	public override void ConvertPixels(int[] destination, byte[] source, IntRect area, int stride)
	{
		int sourceIndex, row, column;
		int destinationIndex = 0;
		int width = area.GetWidth();
		int height = area.GetHeight();
		for (row = 0; row < height; row++)
		{
			// Source rows start at stride times the row index, so any padding after a row is
			// skipped. Destination pixels are packed with no gap between rows.
			sourceIndex = stride * row;
			for (column = 0; column < width; column++)
			{
				byte red = source[sourceIndex++];
				byte green = source[sourceIndex++];
				byte blue = source[sourceIndex++];
				// 0xFF000000 makes the pixel opaque; red goes to the low byte and blue to bits
				// 16–23, so bytes 0x10, 0x20, 0x30 give 0xFF302010.
				int pixel = -16777216 | blue << 16 | green << 8 | red;
				destination[destinationIndex++] = pixel;
			}
		}
	}
}
