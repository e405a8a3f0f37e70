#pragma warning disable CS1591, CS0419, CS1587
namespace ZenviNor
{
    /// <summary>
    /// loader
    /// </summary>
    internal sealed class RgbToGrayAlphaConverter : PixelFormatConverter
    {
        /// <summary>
        /// Ignores width, height, strides and offsets and walks the whole input three bytes at a
        /// time, so outData needs 2 bytes for every 3 input bytes, rounded up.
        /// </summary>
        protected override void UnpackRows(byte[] inData, int inOffset, int inSize, int width, int height, byte[] outData, int outOffset, int outStride)
        {
            var outPos = 0;
            for (var inPos = 0; inPos < inData.Length; inPos += 3)
            {
                // Keeps only the first byte of each triple as gray; alpha is always 255.
                outData[outPos] = inData[inPos]; // Blue
                outData[outPos + 1] = 255; // Alpha
                outPos += 2;
            }
        }
    }
}
