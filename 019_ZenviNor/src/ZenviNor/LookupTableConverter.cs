/*
 * Converts 4-byte B, G, R, X pixels into three output bytes. Each output byte is a sum of three
 * entries from the inherited yuvTable, one 256-entry block per input channel, shifted right by 16.
 * Input rows start TargetStride bytes apart.
 */
#pragma warning disable CS1591, CS0419, CS1587
namespace ZenviNor
{
    /// <summary>
    /// loader rgba32
    /// </summary>
    internal sealed class LookupTableConverter : YuvTableBase
    {
#pragma warning disable CS1591, CS0419, CS1587

        protected override void UnpackRows(byte[] inData, int inOffset, int inSize, int width, int height, byte[] outData, int outOffset, int outStride)
        {
            for (int i = 0; i < height; i++)
            {
                int rowStart = inOffset + (TargetStride * i);
                int outPos = (i * outStride) + outOffset;

                int inPos = rowStart;

                for (int j = 0; j < width; j++)
                {
                    byte blueValue = inData[inPos++];
                    byte greenValue = inData[inPos++];
                    byte redValue = inData[inPos++];
                    inPos++; // Skip alpha

                    // The red blocks sit at 0, 768 and 1280, the green blocks at 256, 1024 and
                    // 1536, and the blue blocks at 512, 1280 and 1792. The table therefore needs
                    // 2048 entries, and block 1280 serves both the second and the third output
                    // byte.
                    outData[outPos++] = (byte)((yuvTable[redValue] + yuvTable[greenValue + 256] + yuvTable[blueValue + 512]) >> 16);
                    outData[outPos++] = (byte)((yuvTable[redValue + 768] + yuvTable[greenValue + 1024] + yuvTable[blueValue + 1280]) >> 16);
                    outData[outPos++] = (byte)((yuvTable[redValue + 1280] + yuvTable[greenValue + 1536] + yuvTable[blueValue + 1792]) >> 16);
                }
            }
        }
    }
}
