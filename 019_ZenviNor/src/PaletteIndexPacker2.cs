/// <summary>
/// Packs rows of blue, green, red pixels, read aqwb bytes apart, into bytes of palette indexes.
/// Each color is made opaque and mapped to its nearest palette index, and indexes above aqvx become
/// ctqg. The index is ORed into the btnc accumulator at the current shift, which drops by ctps per
/// pixel. A byte is written and btnc cleared when the shift goes negative or the row ends, so no
/// bits carry into the next row. Later bytes restart at aqvz, while each row's first byte starts at
/// startShift.
/// </summary>
internal sealed class PaletteIndexPacker2 : IndexedRowConverterBase
{
    public PaletteIndexPacker2() { }

    protected override void PackScanline(byte[] source, int sourceOffset, int sourceLength, int width, int rows, byte[] destination, int destinationOffset, int destinationStride, int startShift)
    {
        for (int row = 0; row < rows; row++)
        {
            int rowStart = sourceOffset + ctpw * row;
            int target = row * destinationStride + destinationOffset;
            int shift = startShift;
            int pixelStart = rowStart;

            for (int x = 0; x < width; x++)
            {
                int position = pixelStart;

                byte blue = source[position++];
                byte green = source[position++];
                byte red = source[position];

                int argb = -16777216 | red << 16 | green << 8 | blue;

                int index = IndexedPalette.GetNearestColorIndex(argb);

                if (index > aqvx)
                {
                    index = ctqg;
                }

                byte bits = (byte) (index << shift);

                btnc |= bits;

                shift -= ctps;

                bool flush = shift < 0 || x + 1 == width;

                if (flush)
                {
                    shift = aqvz;

                    destination[target++] = btnc;
                    btnc = 0;
                }

                pixelStart += aqwb;
            }
        }
    }
}
