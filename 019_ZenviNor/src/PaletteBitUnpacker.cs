/*
 * Expands packed palette indices into palette colour values. Each packed value is a delta added to
 * a running index kept modulo 2^bitsPerPixel. WritePixels decodes into the int array, while
 * OnSegmentWrite advances the same running index without output, so later pixels in the row still
 * decode correctly. OnRowStart resets the index to zero, so deltas never carry across rows.
 */
using System;
using System.Collections.Generic;

internal sealed class PaletteBitUnpacker : RasterBitWriter {
    private byte accumulator;
    private readonly byte mask;
    private readonly int[] palette;

    public PaletteBitUnpacker(int bitsPerPixel, int width, int height, int[] palette, ZenviNor.Rectangle bounds)
        : base(bitsPerPixel, width, height, bounds) {
        // For 2 bits per pixel the mask is 3, so indices wrap within 0..3.
        mask = (byte)((1 << bitsPerPixel) - 1);
        this.palette = palette;
    }

    protected override void WritePixels(object destination, ref int destinationIndex, IList<byte> source, int sourceIndex, int bitOffset, int count) {
        int[] pixels = (int[])destination;
        int bitsPerPixel = BitsPerPixel();
        byte valueMask = mask;
        int[] colors = palette;
        byte current = accumulator;

        while (count > 0) {
            // Takes as many pixels as remain in the current byte: with 2 bits per pixel and
            // bitOffset 2, (8 - 2) / 2 = 3. bitOffset reaches exactly 8 only when bitsPerPixel
            // divides 8 and bitOffset sits on a pixel boundary.
            int pixelCount = Math.Min(count, (8 - bitOffset) / bitsPerPixel);
            byte sourceByte = source[sourceIndex];

            for (int l = 1; l <= pixelCount; l++) {
                // Pixels are read from the most significant bits first: at bitOffset 0 with 2
                // bits, the first pixel shifts by 6. For example, current 3 plus delta 2 gives 5,
                // masked to 1, so colors[1] is written.
                byte delta = (byte)((uint)(sourceByte >> 8 - bitOffset - l * bitsPerPixel) & valueMask);
                current += delta;
                current &= valueMask;
                pixels[destinationIndex++] = colors[current];
            }

            bitOffset += pixelCount * bitsPerPixel;

            if (bitOffset == 8) {
                bitOffset = 0;
                sourceIndex++;
            }

            count -= pixelCount;
        }

        // Saving the running index lets the next call in the same row continue from it.
        accumulator = current;
    }

    protected override void OnRowStart() {
        accumulator = 0;
    }

    protected override void OnSegmentWrite(IList<byte> source, int sourceIndex, int bitOffset, int count) {
        int bitsPerPixel = BitsPerPixel();
        int pixelCount;
        byte valueMask = mask;
        byte current = accumulator;

        while (count > 0) {
            pixelCount = Math.Min(count, (8 - bitOffset) / bitsPerPixel);
            byte sourceByte = source[sourceIndex];

            for (int j = 1; j <= pixelCount; j++) {
                byte delta = (byte)((uint)(sourceByte >> 8 - bitOffset - j * bitsPerPixel) & valueMask);
                current += delta;
                current &= valueMask;
            }

            bitOffset += pixelCount * bitsPerPixel;

            if (bitOffset == 8) {
                bitOffset = 0;
                sourceIndex++;
            }

            count -= pixelCount;
        }

        accumulator = current;
    }
}
