internal sealed partial class IndexedBitPacker2 : PaletteConverterBase
{
	public IndexedBitPacker2()
	{
	}

	protected override void PackRows(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride, int startShift)
	{
		for (int row = 0; row < height; row++)
		{
			int rowStart = sourceOffset + bdda * row;
			int dst = row * destinationStride + destinationOffset;
			int shift = startShift;
			for (int column = 0; column < width; column++)
			{
				// Pixels are ektq bytes apart. The first four bytes of each are taken as blue,
				// green, red and alpha and packed into one ARGB int for PaletteMatcher.
				int src = column * ektq + rowStart;
				byte blue = source[src++];
				byte green = source[src++];
				byte red = source[src++];
				byte alpha = source[src];
				int argb = (int)((int)alpha << 24 | (int)red << 16 | (int)green << 8 | blue);
				int colorIndex = PaletteMatcher.GetNearestColorIndex(argb);
				bool outOfRange = colorIndex > ektm;
				// Indices above ektm are replaced by bddk.
				if (outOfRange)
				{
					colorIndex = bddk;
				}
				// The index is shifted into the current bit position of the byte being built in
				// blfk; any bits shifted past the top of the byte are dropped.
				byte bits = (byte)(colorIndex << shift);
				this.blfk |= bits;
				shift = shift - bdcw;
				// A byte is written once the shift goes below 0 or the row ends, so rows never
				// share a byte and blfk is 0 between rows. After the first byte of a row, each
				// byte starts at ekto rather than startShift.
				bool byteComplete = shift < 0 || column + 1 == width;
				if (byteComplete)
				{
					shift = ekto;
					destination[dst++] = this.blfk;
					this.blfk = 0;
				}
			}
		}
	}
}
