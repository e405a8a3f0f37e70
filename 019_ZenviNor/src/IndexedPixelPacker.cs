internal sealed partial class IndexedPixelPacker : IndexedRowConverterBase
{
	public IndexedPixelPacker()
	{
	}

	protected override void PackIndexedRows(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride, int startShift)
	{
		for (int row = 0; row < height; row++)
		{
			int rowStart = sourceOffset + ctpw * row;
			int dst = row * destinationStride + destinationOffset;
			int shift = startShift;
			for (int column = 0; column < width; column++)
			{
				int pixelOffset = column * aqwb;
				// Pixels are two bytes, low byte first, at column * aqwb. Bits 10–14, 5–9 and 0–4
				// hold three 5-bit fields.
				int packed = (int)source[rowStart + pixelOffset] | (int)source[rowStart + pixelOffset + 1] << 8;
				// Multiplying by 255/31 and adding 0.5 rounds the range 0–31 onto 0–255: 31 gives
				// 255 and 16 gives 132.
				int red = (int)(8.225806451612904 * (double)((packed & 31744) >> 10) + 0.5);
				int green = (int)(8.225806451612904 * (double)((packed & 992) >> 5) + 0.5);
				int blue = (int)(8.225806451612904 * (double)(packed & 31) + 0.5);
				// -16777216 sets the top byte to 0xFF, so every colour is looked up as fully
				// opaque.
				int argb = -16777216 | red << 16 | green << 8 | blue;
				int colorIndex = IndexedPalette.GetNearestColorIndex(argb);
				// Indices above aqvx are replaced by ctqg.
				bool outOfRange = colorIndex > aqvx;
				if (outOfRange)
				{
					colorIndex = ctqg;
				}
				byte bits = (byte)(colorIndex << shift);
				this.brop |= bits;
				shift = shift - ctps;
				// Bits accumulate in brop, which is written when the shift goes negative or at the
				// row's last column. After the first byte of a row, each byte starts at aqvz.
				bool byteComplete = shift < 0 || column + 1 == width;
				if (byteComplete)
				{
					shift = aqvz;
					destination[dst++] = this.brop;
					this.brop = 0;
				}
			}
		}
	}
}
