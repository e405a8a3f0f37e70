/*
 * Expands one-byte gray samples into three equal bytes per pixel. Input rows start DestStride
 * bytes apart, and output rows start outStride bytes apart.
 */
#pragma warning disable CS1591, CS0419, CS1587
namespace ZenviNor
{
    /// <summary>
    /// Loader for Gray8
    /// </summary>
    internal sealed class GrayToRgbConverter : PixelFormatConverter
    {
        protected override void UnpackRows(byte[] inData, int inOffset, int inSize, int width, int height, byte[] outData, int outOffset, int outStride)
        {
            for (int i = 0; i < height; i++)
            {
                int rowStart = inOffset + (DestStride * i);
                int outPos = (i * outStride) + outOffset;

                int inPos;
                for (int j = 0; j < width; j++)
                {
                    // The input advances one byte per pixel, so a sample of 90 becomes 90, 90, 90.
                    inPos = j + rowStart;
                    byte data = inData[inPos];
                    outData[outPos++] = data;    // Blue
                    outData[outPos++] = data;    // Green
                    outData[outPos++] = data;    // Red
                }
            }
        }
    }
}
