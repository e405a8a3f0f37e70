/*
 * Base for converters that unpack indexed pixels packed several to a byte. OnInitialized derives
 * the per-format constants once, and ReadPixels computes the bit shift for the current pixel
 * before handing the row to the subclass.
 */
using System;

/// <internal/>
internal abstract class IndexedRowConverter2 : PixelFormatConverter
{
    protected int maxValue;
    protected CachedColorPalette bitReader;
    protected int unusedBits;
    protected int valuesPerRow;
    protected int destBytesPerPixel;
    protected int pixelsPerByte;

    protected abstract void ConvertRowIndexed(byte[] source, int srcSample, int x, int width, int height,
        byte[] decodedBytes,
        int row, int samplesPerRow, int bitShift);

    protected override void OnInitialized()
    {
        if (SourceBitsPerPixel <= 8 && DestPalette == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923323886));
        }

        bitReader = new CachedColorPalette(DestPalette);
        // For a 4-bit source into 32 bits this gives maxValue 15, 2 pixels per byte, valuesPerRow
        // 8, destBytesPerPixel 4 and unusedBits 4.
        int bits = (int)Math.Pow(2, SourceBitsPerPixel);
        maxValue = bits - 1;
        pixelsPerByte = 8 / SourceBitsPerPixel; // pixels per byte
        valuesPerRow = DestBitsPerPixel / SourceBitsPerPixel;
        destBytesPerPixel = DestBitsPerPixel / 8;
        unusedBits = 8 - SourceBitsPerPixel;
    }

    protected override void ReadPixels(byte[] source, int srcSample, int x, int width, int height, byte[] decodedBytes,
        int row, int samplesPerRow)
    {
        // Earlier pixels sit in higher bits. With 4-bit pixels, position 0 in the byte gives a
        // shift of 4 and position 1 gives a shift of 0.
        int bitShift = ((pixelsPerByte - (x / DestBitsPerPixel % pixelsPerByte) - 1) * SourceBitsPerPixel);
        ConvertRowIndexed(source, srcSample, x, width, height, decodedBytes, row, samplesPerRow, bitShift);
    }
}
