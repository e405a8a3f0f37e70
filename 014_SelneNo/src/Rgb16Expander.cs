/// <summary>
/// Expands 16-bit pixels, stored low byte first, into four bytes in blue, green, red, 255 order,
/// for the 5-5-5 and 5-6-5 layouts. Each field is scaled to 0..255, where 8.2258... is 255/31 and
/// 4.0476... is 255/63. Adding 0.5 before the truncating byte cast rounds to nearest.
/// </summary>
internal sealed class Rgb16Expander : Rgb16ConverterBase {
    protected override void Expand555ToRgba(byte[] source, int sourceIndex, int startX, int width, int height, byte[] destination, int destinationIndex, int destinationStride) {
        {
            int target;
            int row = 0;
            for (; row < height; row++) {
                int column, pixel;
                int rowStart = sourceIndex + SourceStride * row;
                target = row * destinationStride + destinationIndex;
                for (column = 0; column < width; column++) {
                    int offset = column * 2;
                    // The 5-5-5 masks are 0x7C00 for red, 0x03E0 for green and 0x001F for blue, so
                    // bit 15 is ignored. Pixel 0x7FFF gives 31 × 8.2258 + 0.5 = 255.5, hence 255
                    // in every channel.
                    pixel = source[rowStart + offset] | source[rowStart + offset + 1] << 8;
                    byte red = (byte)(8.225806451612904 * ((pixel & 31744) >> 10) + 0.5);
                    byte green = (byte)(8.225806451612904 * ((pixel & 992) >> 5) + 0.5);
                    byte blue = (byte)(8.225806451612904 * (pixel & 31) + 0.5);
                    destination[target++] = blue;
                    destination[target++] = green;
                    destination[target++] = red;
                    destination[target++] = 255;
                }
            }
        }
    }
    protected override void Expand565ToRgba(byte[] source, int sourceIndex, int startX, int width, int height, byte[] destination, int destinationIndex, int destinationStride) {
        {
            int target;
            int row = 0;
            for (; row < height; row++) {
                int column, pixel;
                int rowStart = sourceIndex + SourceStride * row;
                target = row * destinationStride + destinationIndex;
                for (column = 0; column < width; column++) {
                    int offset = column * 2;
                    // The 5-6-5 masks are 0xF800, 0x07E0 and 0x001F, giving green six bits. Pixel
                    // 0x07E0 gives green 63 × 4.0476 ≈ 255, with red and blue 0.
                    pixel = source[rowStart + offset] | source[rowStart + offset + 1] << 8;
                    byte red = (byte)(8.225806451612904 * ((pixel & 63488) >> 11) + 0.5);
                    byte green = (byte)(4.0476190476190474 * ((pixel & 2016) >> 5) + 0.5);
                    byte blue = (byte)(8.225806451612904 * (pixel & 31) + 0.5);
                    destination[target++] = blue;
                    destination[target++] = green;
                    destination[target++] = red;
                    destination[target++] = 255;
                }
            }
        }
    }
}
