/*
 * Three row converters with the same loop shape. Each source row starts at sourceOffset +
 * SourceStride·row and each destination row at destinationOffset + row·destinationStride. The
 * first expands 3-byte RGB to RGBA with opaque alpha. The second turns 2-byte gray+alpha into
 * three gray bytes, dropping alpha. The third maps RGB to the nearest palette index and packs the
 * indices into bytes, high bits first.
 */
using System;
internal sealed class Rgb24ToRgba32Converter : PixelConverterBase
{
    public Rgb24ToRgba32Converter()
    {
    }
    protected override void ConvertRows(Byte[] source, Int32 sourceOffset, Int32 sourceLength, Int32 width, Int32 height, Byte[] destination, Int32 destinationOffset, Int32 destinationStride)
    {
        for (var row = 0; row < height; row++)
        {
            var rowStart = sourceOffset + SourceStride * row;
            var target = row * destinationStride + destinationOffset;
            for (int index = rowStart, column = 0; column < width; column++)
            {
                var r = source[index++];
                var g = source[index++];
                var bb = source[index++];
                destination[target++] = r;
                destination[target++] = g;
                destination[target++] = bb;
                destination[target++] = 255;
            }
        }
    }
}
internal sealed class GrayAlphaToRgb24Converter : PixelConverterBase
{
    public GrayAlphaToRgb24Converter()
    {
    }
    protected override void ConvertRows(Byte[] source, Int32 sourceOffset, Int32 sourceLength, Int32 width, Int32 height, Byte[] destination, Int32 destinationOffset, Int32 destinationStride)
    {
        for (var row = 0; row < height; row++)
        {
            var rowStart = sourceOffset + SourceStride * row;
            var target = row * destinationStride + destinationOffset;
            for (int index = rowStart, column = 0; column < width; column++)
            {
                var gray = source[index++];
                // The alpha byte of each pair is skipped and lost.
                index++;
                destination[target++] = gray;
                destination[target++] = gray;
                destination[target++] = gray;
            }
        }
    }
}
internal sealed class RgbToPackedIndexConverter : IndexedRowConverterBase
{
    public RgbToPackedIndexConverter()
    {
    }
    protected override void ConvertRows(Byte[] source, Int32 sourceOffset, Int32 sourceLength, Int32 width, Int32 height, Byte[] destination, Int32 destinationOffset, Int32 destinationStride, Int32 startShift)
    {
        for (var row = 0; row < height; row++)
        {
            var rowStart = sourceOffset + SourceStride * row;
            var target = row * destinationStride + destinationOffset;
            // The first byte of each row starts at startShift. Every later byte starts at
            // InitialShift.
            var shift = startShift;
            for (int index = rowStart, column = 0; column < width; column++)
            {
                var r = source[index++];
                var g = source[index++];
                var b = source[index++];
                // ORing with 0xFF000000 makes the color fully opaque before the palette lookup.
                var rgb = -16777216 | r << 16 | g << 8 | b;
                var colorIndex = Palette.GetNearestColorIndex(rgb);
                // An index the packed format cannot hold is replaced by FallbackIndex.
                if (colorIndex > MaxPaletteIndex) colorIndex = FallbackIndex;
                // CurrentByte builds up across pixels by OR, so it must be zero when a byte
                // starts. With 4 bits per pixel and a shift of 4, pixel 0 fills the high nibble
                // and pixel 1 the low nibble.
                CurrentByte |= (byte)(colorIndex << shift);
                shift -= BitsPerPixel;
                // A byte is flushed when it is full or the row ends. A short last byte is written
                // with zero low bits, so rows never share a byte.
                if (shift < 0 || column + 1 == width)
                {
                    shift = InitialShift;
                    destination[target++] = CurrentByte;
                    CurrentByte = 0;
                }
            }
        }
    }
}
