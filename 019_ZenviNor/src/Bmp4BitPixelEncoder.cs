using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.Bmp;

/// <summary>
/// The 4-bit bitmap pixel encoder class
/// </summary>
internal sealed class Bmp4BitPixelEncoder : PackedBitmapBase
{
    private const int BitsPerPixel = 4;

    /// <summary>
    /// Writes the specified pixels into the packed bitmap rows.
    /// </summary>
    /// <param name="defaultImage">
    /// The bitmap to write.
    /// </param>
    /// <param name="paletteColors">
    /// The colors of the image pixels
    /// </param>
    /// <param name="bounds">
    /// The bounds of the image.
    /// </param>
    /// <param name="scanline">
    /// The scan line layout.
    /// </param>
    protected override void DecodeRows(byte[] defaultImage, int[] paletteColors, Rectangle bounds, BitmapDecoderBase.ScanlineInfo scanline)
    {
        var height = bounds.Height;
        var width = bounds.Width;
        // RLE4 output is built in a separate buffer, while the uncompressed path packs pixels into
        // defaultImage in place.
        if (GetHeader().GetCompression() == BitmapCompression.Rle4)
        {
            FillRle4Array(defaultImage, paletteColors, scanline, height, width);
        }
        else
        {
            for (var i = 0; i < height; i++)
            {
                var y = width * i;
                var rowOffset = scanline.BytesPerLine * i;
                var currentBit = scanline.BitOffset;
                var pixelsRemaining = width;
                while (pixelsRemaining > 0)
                {
                    // A byte holds two 4-bit pixels, so this yields 2 at bit 0, 1 at bit 4 and 0
                    // once the byte is full.
                    var numPixels = System.Math.Min(pixelsRemaining, (8 - currentBit) / BitsPerPixel);
                    var currentByte = defaultImage[rowOffset];
                    for (var j = 0; j < numPixels; j++)
                    {
                        var colorIndex = GetCachedPalette().GetNearestColorIndex(paletteColors[y++]);
                        // The index is masked to its low nibble and shifted so the first pixel
                        // lands in the high nibble: bit 0 shifts by 4 and bit 4 shifts by 0.
                        colorIndex = (colorIndex & ((1 << BitsPerPixel) - 1)) << 8 - currentBit - BitsPerPixel;
                        // The value is ORed into the existing byte, so the target bytes must start
                        // out zeroed.
                        currentByte |= (byte)colorIndex;
                        currentBit += BitsPerPixel;
                    }
                    pixelsRemaining -= numPixels;
                    defaultImage[rowOffset++] = currentByte;
                    // Only the first byte of a row honours BitOffset; every later byte starts at
                    // bit 0.
                    currentBit = 0;
                }
            }
        }
    }

    #region Fill Rle4 array

    /// <summary>
    /// Fill array of Rle4 bitmap file format
    /// </summary>
    /// <param name="defaultImage">Default byte array of image</param>
    /// <param name="paletteColors">Collection of palette colors</param>
    /// <param name="scanline">Scan line layout</param>
    /// <param name="height">Image height</param>
    /// <param name="width">Image width</param>
    private void FillRle4Array(byte[] defaultImage, int[] paletteColors, BitmapDecoderBase.ScanlineInfo scanline, int height, int width)
    {
        int bytesCount = 0;
        int count = 0;
        List<byte> buffer = new List<byte>();
        List<byte> bufferList = new List<byte>();
        for (var i = 0; i < height; i++)
        {
            var y = width * i;
            var rowOffset = scanline.BytesPerLine * i;
            int currentBit = scanline.BitOffset;
            int pixelsRemaining = width;
            count = 0;
            byte currentColor = 0;
            buffer = new List<byte>();
            int total = 0;
            while (pixelsRemaining > 0)
            {
                int numPixels = System.Math.Min(pixelsRemaining, (8 - currentBit) / BitsPerPixel);
                var currentByte = defaultImage[rowOffset];
                for (var j = 0; j < numPixels; j++)
                {
                    int colorIndex = GetCachedPalette().GetNearestColorIndex(paletteColors[y++]);
                    colorIndex = (colorIndex & ((1 << BitsPerPixel) - 1)) << 8 - currentBit - BitsPerPixel;
                    currentByte |= (byte)colorIndex;
                    currentBit += BitsPerPixel;
                }
                // The first byte of a row seeds the current run colour.
                if (pixelsRemaining == width)
                {
                    currentColor = currentByte;
                }
                pixelsRemaining -= numPixels;

                // Runs count the pixels in each byte, two for a full byte. When the byte changes
                // or the count passes 0x7f, a (count, colour) pair is emitted.
                if (currentByte == currentColor && count < 0x7f)
                {
                    count += numPixels;
                }
                else
                {
                    buffer.AddRange(new[] { (byte)count, currentColor });
                    total += count;
                    bytesCount += 2;
                    count = numPixels;
                    currentColor = currentByte;
                }
                currentBit = 0;
            }
            // This reserves room for the row trailer. The counted size does not follow the actual
            // buffer length in every case.
            bytesCount += 4;
            // If emitted runs do not cover the full width, the pending run is flushed together
            // with the end-of-line marker 0,0.
            if (total != width)
            {
                buffer.AddRange(new byte[] { (byte)count, currentColor, 0, 0 });
            }
            else
            {
                buffer.AddRange(new byte[] { 0, 0 });
            }
            // Rows are prepended, so the buffer ends up ordered bottom row first, which matches
            // the usual bottom-up BMP layout.
            bufferList.InsertRange(0, buffer);
        }
        // 0,1 is the RLE end-of-bitmap marker.
        bufferList.AddRange(new byte[] { 0, 1 });

        // The buffer size comes from bytesCount, so CopyTo throws if bufferList grew larger than
        // bytesCount + 2.
        SetBuffer(new byte[bytesCount + 2]);
        bufferList.CopyTo(GetBuffer());
    }

    #endregion
}
