/*
 * Turns 16-bit-per-channel RGBA samples into packed 32-bit ARGB ints. The constructor fixes the
 * byte order and the per-pixel byte step once. WritePixels then reads eight bytes for each pixel,
 * rescales each channel from 0–65535 to 0–255 with rounding, and packs alpha, red, green and blue
 * from the high byte down.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Tiff.Enums;

internal sealed class BitmapRowDecoder : RasterBitWriter {
    private readonly int bytesPerPixel;
    private readonly bool isLittleEndian;

    public BitmapRowDecoder(int bitsPerPixel, int width, int height, ZenviNor.Rectangle area, TiffByteOrder byteOrder) : base(bitsPerPixel, width, height, area) {
        isLittleEndian = byteOrder == TiffByteOrder.LittleEndian;
        // This is integer division: 64 bits gives a step of 8 bytes, which matches the four
        // two-byte channels read per pixel.
        bytesPerPixel = bitsPerPixel / 8;
    }

    protected override void WritePixels(object destination, ref int destinationIndex, IList<byte> source, int sourceOffset, int rowIndex, int count) {
        int index;
        int red;
        int green;
        int blue;
        int alpha;
        int rawRed;
        int rawGreen;
        int rawBlue;
        int rawAlpha;
        int[] pixels = (int[])destination;
        bool littleEndian = isLittleEndian;
        // Raw 65535 maps to 255, and the added 0.5 rounds: raw 32768 gives about 127.50 + 0.5,
        // which truncates to 128, while raw 257 gives 1.
        float scale = 255.0f / 65535f;
        for (index = 0; index < count; index++) {
            if (littleEndian) {
                rawRed = source[sourceOffset + 1] << 8 | source[sourceOffset];
                rawGreen = source[sourceOffset + 3] << 8 | source[sourceOffset + 2];
                rawBlue = source[sourceOffset + 5] << 8 | source[sourceOffset + 4];
                rawAlpha = source[sourceOffset + 7] << 8 | source[sourceOffset + 6];
            } else {
                rawRed = source[sourceOffset] << 8 | source[sourceOffset + 1];
                rawGreen = source[sourceOffset + 2] << 8 | source[sourceOffset + 3];
                rawBlue = source[sourceOffset + 4] << 8 | source[sourceOffset + 5];
                rawAlpha = source[sourceOffset + 6] << 8 | source[sourceOffset + 7];
            }
            red = (int)(rawRed * scale + 0.5f);
            green = (int)(rawGreen * scale + 0.5f);
            blue = (int)(rawBlue * scale + 0.5f);
            alpha = (int)(rawAlpha * scale + 0.5f);
            // These clamps keep each channel within the 8-bit range in case float rounding pushes
            // a top value above 255.
            if (alpha > 255) {
                alpha = 255;
            }
            if (red > 255) {
                red = 255;
            }
            if (green > 255) {
                green = 255;
            }
            if (blue > 255) {
                blue = 255;
            }
            int argb = alpha << 24 | red << 16 | green << 8 | blue;
            pixels[destinationIndex++] = argb;
            sourceOffset += bytesPerPixel;
        }
    }
}
