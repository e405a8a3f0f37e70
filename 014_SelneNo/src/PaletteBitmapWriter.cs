/*
 * Fills BMP pixel data with palette indices. Each ARGB pixel is mapped to its nearest palette
 * entry and written as one byte at the row stride. For RLE8 compression the whole area is instead
 * run-length encoded into a new buffer that replaces the current one.
 */
using SelneNo;
using SelneNo.FileFormats.Bmp;
using System.Collections.Generic;

internal sealed class PaletteBitmapWriter : PackedPixelLoader {
    public PaletteBitmapWriter(BmpImageHeader a, StreamContainer b, IColorPalette c) : base(a, b, c) {
    }
    protected override void FillRow(byte[] buffer, int[] pixels, Rectangle area, RasterDataReader.RowLayout layout) {
        int y, x;
        int height = area.Height;
        int width = area.Width;
        int source = 0;
        if (GetHeader().GetCompression() == BitmapCompression.Rle8) {
            EncodeRle8(pixels, height, width);
            return;
        }
        for (y = 0; y < height; y++) {
            // layout.adap serves as the byte length of a row, so bytes past width in each row are
            // left untouched.
            int target = layout.adap * y;
            for (x = 0; x < width; x++) {
                buffer[target++] = (byte)GetPaletteAdapter().GetNearestColorIndex(pixels[source++]);
            }
        }
    }
    private void EncodeRle8(int[] pixels, int height, int width) {
        int runLength;
        int size = 0;
        int source = 0;
        byte current;
        List<byte> encoded = new List<byte>();
        for (int y = 0; y < height; y++) {
            current = (byte)GetPaletteAdapter().GetNearestColorIndex(pixels[source++]);
            runLength = 1;
            List<byte> row = new List<byte>();
            for (int x = 1; x < width; x++) {
                byte next = (byte)GetPaletteAdapter().GetNearestColorIndex(pixels[source++]);
                // A run is capped at 255 because its count is stored in one byte; pixel indices
                // 5,5,5,7 give the pairs (3,5) and (1,7).
                if (next == current && runLength < 255) {
                    runLength++;
                } else {
                    row.AddRange(new byte[] { (byte)runLength, current });
                    size += 2;
                    runLength = 1;
                    current = next;
                }
            }
            // size counts 2 bytes per flushed run and 4 for each row's final run plus its 0,0
            // end-of-line pair, so size+2 equals the encoded length.
            size += 4;
            row.AddRange(new byte[] { (byte)runLength, current, 0, 0 });
            // Each row is inserted at the front, so the last row of pixels ends up first in the
            // output.
            encoded.InsertRange(0, row);
        }
        // The closing 0,1 pair ends the encoded data.
        encoded.AddRange(new byte[] { 0, 1 });
        SetBuffer(new byte[size + 2]);
        encoded.CopyTo(GetBuffer());
    }
}
