/*
 * Converts rows of little-endian 5-5-5 RGB pixels to one grayscale byte each. Each channel is
 * unpacked to 0..255 and weighted with the Rec. 709 luma coefficients.
 */
namespace SelneNo
{
    internal sealed class Rgb555ToGrayConverter : PixelRowConverter3
    {
        protected override void ConvertRgb555ToGray(byte[] source, int sourceOffset, int sourceEnd, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
        {
            for (var i = 0; i < height; i++)
            {
                int tmp;

                var rowOffset = sourceOffset + TargetStride * i;
                var newOffset = i * destinationStride + destinationOffset;

                var index = 0;
                for (var j = 0; j < width; j++)
                {
                    // Each pixel takes two source bytes, low byte first; bit 15 is not used.
                    tmp = source[rowOffset + index] | (source[rowOffset + index + 1] << 8);

                    //'Unpack the data: R = (C and 0x7C00)>>10, G = (C and 0x3E0)>>5, B = (C and 0x1F)
                    byte red = (byte)(8.225806451612904 * ((tmp & 0b_0111110000000000) >> 10) + 0.5);
                    byte green = (byte)(8.225806451612904 * ((tmp & 0b_0000001111100000) >> 5) + 0.5);
                    byte blue = (byte)(8.225806451612904 * (tmp & 0b_0000000000011111) + 0.5);

                    // The weights sum to one and the cast truncates, so pure green (0x03E0) gives
                    // 0.7152 * 255 = 182.4, written as 182.
                    destination[newOffset++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
                    index += 2;
                }
            }
        }
    }
}
