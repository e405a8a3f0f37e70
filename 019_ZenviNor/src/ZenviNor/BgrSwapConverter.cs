/*
 * Reverses the byte order of each 3-byte pixel, one row at a time. The middle byte stays in place.
 * Input rows start TargetStride bytes apart from inOffset, and output rows start outStride bytes
 * apart from outOffset.
 */
#pragma warning disable CS1591, CS0419, CS1587
namespace ZenviNor
{
    /// <summary>
    /// Swaps the byte order of 24-bit BGR pixels to RGB.
    /// </summary>
    internal sealed class BgrSwapConverter : PixelRowWriter
    {
#pragma warning disable CS1591, CS0419, CS1587

        protected override void UnpackRows(byte[] inData, int inOffset, int inSize, int width, int height, byte[] outData, int outOffset, int outStride)
        {
            int inputCurrentRow;
            int i;
            // Input rows are spaced by TargetStride rather than by width times 3, so any padding
            // at the end of a source row is skipped. For example, width 5 with TargetStride 16
            // leaves the last byte of each row unread.
            int rowStride = TargetStride;
            for (i = 0; i < height; i++)
            {
                int rowStart = inOffset + (rowStride * i);
                int outPos = i * outStride + outOffset;

                int col = 0;
                inputCurrentRow = rowStart;
                // treat row
                while (col < width)
                {
                    // The pixel is read as B, G, R and written back as R, G, B, so input bytes 10,
                    // 20, 30 become 30, 20, 10.
                    byte blueValue = inData[inputCurrentRow++];
                    byte greenValue = inData[inputCurrentRow++];
                    byte redValue = inData[inputCurrentRow++];

                    outData[outPos++] = redValue;
                    outData[outPos++] = greenValue;
                    outData[outPos++] = blueValue;
                    col++;
                }
            }
        }
    }
}
