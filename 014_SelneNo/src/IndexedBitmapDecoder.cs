/*
 * Unpacks packed palette-indexed rows into per-pixel bytes with a lookup table. Each source byte
 * indexes a precomputed row holding the expanded bytes of all samples packed in that byte, so a
 * row is decoded by block-copying slices of those table rows. OnConfigured derives the sample
 * geometry from the two bit depths, and the subclass builds the table lazily on the first
 * UnpackRow.
 */
using System;

internal abstract class IndexedBitmapDecoder : PixelRowConverter3
{
    protected int BytesPerLine;
    protected int SamplesPerLine;
    protected int SamplesPerByte;
    protected int SampleMask;
    private byte[][] rowLookup = null;

    protected abstract byte[][] BuildColorTable(int[] paletteArgbArray);

    protected override void OnConfigured()
    {
        if (SourcePalette == null)
            throw new ArgumentNullException("pixelLength");
        // With TargetBitsPerPixel 2 and SourceBitsPerPixel 32: SampleMask 3, SamplesPerByte 4,
        // SamplesPerLine 16, and BytesPerLine 4 output bytes per pixel.
        var deflated = (int)Math.Pow(2.0, TargetBitsPerPixel);
        SampleMask = deflated - 1;
        SamplesPerByte = 8 / TargetBitsPerPixel;
        SamplesPerLine = SourceBitsPerPixel / TargetBitsPerPixel;
        BytesPerLine = SourceBitsPerPixel / 8;
    }

    protected override void UnpackRow(byte[] sourceArray, int inIndex, int x, int rows,
        int length, byte[] dstArray, int dstIndex, int dstPixelStride)
    {
        if (rowLookup == null)
        {
            int[] palette = PixelRowConverter3.ExpandPalette(SourcePalette, TargetBitsPerPixel).Argb32Entries;
            rowLookup = BuildColorTable(palette);
        }

        for (var j = 0; j < rows; j++)
        {
            // x and xEnd are bit positions: x = 6, length 3 and 2 bits per pixel give xEnd 12,
            // bytes 0 to 1, depth 2.
            var xEnd = x + length * TargetBitsPerPixel;
            var lastByte = (xEnd - 1) / 8;
            var firstByte = x / 8;
            var depth = lastByte - firstByte + 1;
            var xStart = x;

            // Skips the output bytes for samples before x in the first byte; later bytes start at
            // offset 0. With x = 6 and 2 bits, 3 samples are skipped.
            var queueStep = x % 8 / TargetBitsPerPixel * BytesPerLine;
            var dstIndexStep = 0;
            for (var i = 0; i < depth; i++)
            {
                var incrementRow = rowLookup[sourceArray[i + TargetStride * j + inIndex]];
                // Pixels taken from this byte stop at the next byte boundary or at xEnd: the first
                // byte gives (8 - 6) / 2 = 1 pixel, the second (12 - 8) / 2 = 2.
                var pixelCount = (Math.Min((xStart + 8) / 8 * 8, xEnd) - xStart) / TargetBitsPerPixel;
                var byteCount = pixelCount * BytesPerLine;
                Buffer.BlockCopy(incrementRow, queueStep, dstArray,
                    dstIndex + dstIndexStep, byteCount);
                xStart += pixelCount * TargetBitsPerPixel;
                queueStep = 0;
                dstIndexStep += byteCount;
            }

            dstIndex += dstPixelStride;
        }
    }
}
