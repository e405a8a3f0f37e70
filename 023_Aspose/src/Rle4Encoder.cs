/*
 * Writes 4-bit values for an image region, mapping each pixel through v().w0iFd and keeping its
 * low four bits. When the color model is Rle4, the result is a set of run-length pairs in a new
 * buffer stored through d; otherwise the nibbles are packed two per byte into rows of the given
 * data.
 */
using System;
using System.Collections.Generic;

internal sealed class Rle4Encoder : ImageEncoderBase
{
    public Rle4Encoder(BitmapInfoHeader header, ByteSource source, ColorPalette3 palette) : base(header, source, palette)
    {
    }

    protected override void DecodeRows(byte[] data, int[] pixels, ImageRegion region, EncodingLayout.FileHeaderStruct layout)
    {
        int height = region.t();
        int width = region.c();
        if (imc().jjv() == ColorModel2.Rle4)
        {
            EncodeRle4(data, pixels, layout, height, width);
            return;
        }
        for (int row = 0; row < height; ++row)
        {
            int pixelIndex = width * row;
            int offset = layout.c * row;
            int bitOffset = layout.t;
            int remaining = width;

            while (remaining > 0)
            {
                // A byte at bit offset 0 takes two pixels and a byte at offset 4 takes one; a
                // row's first byte starts at layout.t and later bytes start at 0.
                int count = Math.Min(remaining, (8 - bitOffset) / 4);
                byte b = data[offset];
                for (int i = 0; i < count; ++i)
                {
                    int index = v().w0iFd(pixels[pixelIndex++]);
                    // Indices 3 then 10 from offset 0 give 0x30 and 0x0A, so the byte becomes
                    // 0x3A, ORed onto whatever data already holds.
                    index = (index & 15) << 4 - bitOffset;
                    b |= (byte)index;
                    bitOffset += 4;
                }
                remaining -= count;
                data[offset++] = b;
                bitOffset = 0;
            }
        }
    }

    private void EncodeRle4(byte[] data, int[] pixels, EncodingLayout.FileHeaderStruct layout, int height, int width)
    {
        int size = 0;
        List<byte> output = new List<byte>();

        for (int row = 0; row < height; ++row)
        {
            int pixelIndex = width * row;
            int offset = layout.c * row;
            int bitOffset = layout.t;
            int remaining = width;
            byte runValue = 0;
            int runLength = 0;
            List<byte> rowBytes = new List<byte>();
            int encoded = 0;
            while (remaining > 0)
            {
                int count = Math.Min(remaining, (8 - bitOffset) / 4);
                byte b = data[offset];
                for (int i = 0; i < count; ++i)
                {
                    int index = v().w0iFd(pixels[pixelIndex++]);
                    index = (index & 15) << 4 - bitOffset;
                    b |= (byte)index;
                    bitOffset += 4;
                }

                // The row's first byte starts the run, so the first comparison always matches.
                if (remaining == width) runValue = b;

                remaining -= count;

                // A byte covers two pixels, or one at the end of an odd row, so a run grows by
                // count up to the 127 limit.
                if (b == runValue && runLength < 127)
                {
                    runLength += count;
                }
                else
                {
                    // Each pair is a pixel count followed by the packed byte, as in BMP RLE4.
                    rowBytes.AddRange(new byte[] { (byte)runLength, runValue });
                    encoded += runLength;
                    size += 2;

                    runLength = count;
                    runValue = b;
                }
                bitOffset = 0;
            }

            // Each row reserves four bytes for its last run and the 0, 0 end-of-line pair.
            size += 4;

            if (encoded != width)
            {
                rowBytes.AddRange(new byte[] { (byte)runLength, runValue, 0, 0 });
            }
            else
            {
                rowBytes.AddRange(new byte[2]);
            }

            // Prepending each row leaves the last row first in the output.
            output.InsertRange(0, rowBytes);
        }

        // The 0, 1 pair ends the bitmap.
        output.AddRange(new byte[] { 0, 1 });

        d(new byte[size + 2]);

        output.CopyTo(d());
    }
}
