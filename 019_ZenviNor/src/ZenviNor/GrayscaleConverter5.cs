/*
 * Reads four bytes per pixel and ignores the fourth. It writes one weighted gray byte followed by
 * 255 for each pixel, with rows DestStride bytes apart in the input and outStride bytes apart in
 * the output.
 */
#pragma warning disable CS1591, CS0419, CS1587
namespace ZenviNor
{
    /// <summary>Converts 32-bit BGRX pixels to 8-bit gray followed by an opaque alpha byte.</summary>
    internal sealed class GrayscaleConverter5 : PixelFormatConverter
    {
#pragma warning disable CS1591, CS0419, CS1587

        protected override void UnpackRows(byte[] inData, int inOffset, int inSize, int width, int height, byte[] outData, int outOffset, int outStride)
        {
            for (int i = 0; i < height; i++)
            {
                int rowStart = inOffset + DestStride * i;
                int outPos = (i * outStride) + outOffset;

                int inPos = rowStart;

                for (int col = 0; col < width; col++)
                {
                    byte blueValue = inData[inPos++];
                    byte greenValue = inData[inPos++];
                    byte redValue = inData[inPos++];
                    inPos++;
                    // The weights sum to 1, so the result stays within 0..255 before truncation.
                    // For example, R 255 with G and B at 0 gives 54.
                    outData[outPos++] = (byte)((0.2126 * redValue) + (0.7152 * greenValue) + (0.0722 * blueValue)); // Gray
                    outData[outPos++] = 255; // Alpha
                }
            }
        }
    }
}
