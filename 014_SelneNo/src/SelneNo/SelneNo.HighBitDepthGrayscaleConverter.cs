/*
 * Produces two-byte gray pixels from multi-channel source pixels. OnInitialized sets the pixel
 * format and the shift axby, which ConvertRow4 turns into a multiplier. ConvertRow4 reads three
 * channels at the offsets acyl, acym and acyn, weights them, scales the result and stores it low
 * byte first. It moves acyp bytes forward for each pixel.
 */
namespace SelneNo
{
    /// <summary>
    /// Converts pixels to 16-bit grayscale.
    /// </summary>    
    internal sealed class HighBitDepthGrayscaleConverter : PixelLayout
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="HighBitDepthGrayscaleConverter"/> class.
        /// </summary>
        public HighBitDepthGrayscaleConverter()
        {
        }

        protected override void ConvertRow4(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
        {
            int sourceIndex, destinationIndex, column, gray;
            int scale = (1 << axby);
            for (int row = 0; row < height; row++)
            {
                int rowStart = sourceOffset + dcig * row;
                destinationIndex = (row * destinationStride) + destinationOffset;
                sourceIndex = rowStart;
                for (column = 0; column < width; column++)
                {
                    var first = source[sourceIndex + acyl];
                    var second = source[sourceIndex + acym];
                    var third = source[sourceIndex + acyn];
                    // The weighted value is truncated before it is scaled, so with axby 8 a gray
                    // of 200 becomes 51200 and is stored as the bytes 0x00 and 0xC8.
                    gray = (int)(first * 0.2126 + second * 0.7152 + third * 0.0722) * scale;
                    destination[destinationIndex++] = (byte)(gray);
                    destination[destinationIndex++] = (byte)(gray >> 8);
                    sourceIndex += acyp;
                }
            }
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            SetPixelFormat(targetFormat);
            // For a 16-bit format, 16 % 8 is 0, so axby is 8 and the multiplier in ConvertRow4 is
            // 256.
            axby = 8 - targetFormat.BitsPerPixel % 8;
        }
    }
}
