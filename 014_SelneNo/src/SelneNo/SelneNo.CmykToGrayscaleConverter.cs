/*
 * Reduces four-byte CMYK pixels to a gray byte followed by an alpha byte of 255. Each channel byte
 * is inverted first. The inks are then turned into red, green and blue through the black channel,
 * and those three are weighted into one gray value. Rows are found through dcig in the source and
 * destinationStride in the destination.
 */
namespace SelneNo
{
    using System;

    /// <summary>
    /// Converts CMYK pixels to grayscale with an opaque alpha channel.
    /// </summary>    
    internal sealed class CmykToGrayscaleConverter : PixelConverter2
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="CmykToGrayscaleConverter"/> class.
        /// </summary>
        public CmykToGrayscaleConverter()
        {
        }

        protected override void ConvertRow9(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
        {
            for (int row = 0; row < height; row++)
            {
                int sourceIndex;
                int column;
                int rowStart = sourceOffset + dcig * row;
                int destinationIndex = (row * destinationStride) + destinationOffset;
                sourceIndex = rowStart;
                for (column = 0; column < width; column++)
                {
                    // Each stored byte becomes 1 − byte/255, so a stored 255 means no ink and a
                    // stored 0 means full ink.
                    var cyan = 1 - source[sourceIndex++] / 255.0;
                    var magenta = 1 - source[sourceIndex++] / 255.0;
                    var yellow = 1 - source[sourceIndex++] / 255.0;
                    var black = 1 - source[sourceIndex++] / 255.0;
                    // With stored bytes C = 255 and K = 255, cyan and black are 0 and red is 255.
                    // The clamp bounds each channel to 0..255 before the weighting.
                    var red = Math.Max(0.0, Math.Min(255.0, 255 * (1 - cyan) * (1 - black)));
                    var green = Math.Max(0.0, Math.Min(255.0, 255 * (1 - magenta) * (1 - black)));
                    var blue = Math.Max(0.0, Math.Min(255.0, 255 * (1 - yellow) * (1 - black)));
                    destination[destinationIndex++] = (byte)(red * 0.2126 + green * 0.7152 + blue * 0.0722);
                    destination[destinationIndex++] = 255;
                }
            }
        }
    }
}
