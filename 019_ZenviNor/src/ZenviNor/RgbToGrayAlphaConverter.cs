#pragma warning disable CS1591, CS0419, CS1587
namespace ZenviNor
{
    /// <summary>
    /// loader
    /// </summary>
    internal sealed class RgbToGrayAlphaConverter : PixelFormatConverter
    {
        /// <summary>
        /// Reads each row three bytes per pixel from inOffset, rows DestStride bytes apart (the
        /// source row length, as the base uses it), and writes two bytes per pixel from outOffset,
        /// rows outStride bytes apart.
        /// </summary>
        protected override void UnpackRows(byte[] inData, int inOffset, int inSize, int width, int height, byte[] outData, int outOffset, int outStride)
        {
            for (var row = 0; row < height; row++)
            {
                var outPos = outOffset + row * outStride;
                var inPos = inOffset + DestStride * row;
                for (var x = 0; x < width; x++, inPos += 3)
                {
                    // Keeps only the first byte of each triple as gray; alpha is always 255.
                    outData[outPos] = inData[inPos]; // Blue
                    outData[outPos + 1] = 255; // Alpha
                    outPos += 2;
                }
            }
        }
    }
}
