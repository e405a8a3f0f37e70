/// <summary>
/// Packs BGR pixels into palette indices of bitsPerPixel bits each, filling every output byte from
/// its high bit positions downward. For each pixel it looks up the nearest palette color, and it
/// writes the packed bytes row by row.
/// </summary>
internal sealed class PaletteBitPacker : BitPackingCodec
{
    private byte _outBits = 0;

    protected override void PackPixels(byte[] originalData, int originalIndex, int reserved, int width, int height,
                                       byte[] outData, int outIndex, int outStride, int startShift)
    {
        for (int yOriginal = 0; yOriginal < height; yOriginal++)
        {
            int i = originalIndex + rowStride * yOriginal;
            int dataOutEnd = yOriginal * outStride + outIndex;

            int pixelIndex = startShift;
            for (int x = 0; x < width; x++)
            {
                int iOriginal = i;
                byte b = originalData[iOriginal++];
                byte g = originalData[iOriginal++];
                byte r = originalData[iOriginal];
                int argb = unchecked((int)0xFF000000) | r << 16 | g << 8 | b;
                int indexOfColor = palette.GetNearestColorIndex(argb);

                // An index that is larger than mask is replaced by targetOffset.
                if (indexOfColor > mask)
                    indexOfColor = targetOffset;

                byte value = (byte)(indexOfColor << pixelIndex);

                _outBits |= value;
                pixelIndex -= bitsPerPixel;
                // A byte is written when it is full or when the row ends, so each row starts a new
                // byte. With 4 bits per pixel and both shifts at 4, pixel 0 goes into the high
                // nibble and pixel 1 into the low nibble, and then the byte is written.
                if (pixelIndex < 0 || x + 1 == width)
                {
                    pixelIndex = shift;
                    outData[dataOutEnd] = _outBits;
                    dataOutEnd++;
                    _outBits = 0;
                }

                i += bytesPerPixel;
            }
        }
    }
}
