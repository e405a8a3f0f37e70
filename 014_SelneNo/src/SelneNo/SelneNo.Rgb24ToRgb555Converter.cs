/*
 * Packs three-byte pixels into two-byte 5-5-5 pixels. The first byte goes into bits 10–14, the
 * second into bits 5–9 and the third into bits 0–4, leaving bit 15 clear. Each pixel's source
 * position is worked out again from its column, and the output is written low byte first.
 */
namespace SelneNo
{
    /// <summary>
    /// The reader RGB888 to RGB555 converter.
    /// </summary>    
    internal sealed class Rgb24ToRgb555Converter : PixelConverter2
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="Rgb24ToRgb555Converter"/> class.
        /// </summary>
        public Rgb24ToRgb555Converter()
        {
        }

        protected override void ConvertRow16(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
        {
            for (int row = 0; row < height; row++)
            {
                int sourceIndex, column;
                int destinationIndex, packed;
                int rowStart = sourceOffset + dcig * row;
                destinationIndex = (row * destinationStride) + destinationOffset;
                for (column = 0; column < width; column++)
                {
                    sourceIndex = (column * 3) + rowStart;
                    var first = source[sourceIndex++];
                    var second = source[sourceIndex++];
                    var third = source[sourceIndex];
                    // Each channel is divided by 8.225806451612904, rounded by adding 0.5 and
                    // masked to five bits, so 255 gives 31.5 and is stored as 31. A pixel 255, 0,
                    // 0 packs to 0x7C00 and is written as 0x00 then 0x7C.
                    packed = (31 & (int)((third / 8.225806451612904) + 0.5)) | ((31 & (int)((second / 8.225806451612904) + 0.5)) << 5) | ((31 & (int)((first / 8.225806451612904) + 0.5)) << 10);
                    destination[destinationIndex++] = (byte)packed;
                    destination[destinationIndex++] = (byte)((packed & 0xff00) >> 8);
                }
            }
        }
    }
}
