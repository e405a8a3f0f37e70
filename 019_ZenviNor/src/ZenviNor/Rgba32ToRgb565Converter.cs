/*
 * Packs 4-byte pixels into two-byte 5-5-5 values stored low byte first. The third input byte goes
 * to bits 0-4, the second to bits 5-9, and the first to bits 10-14.
 */
#pragma warning disable CS1591, CS0419, CS1587
namespace ZenviNor
{
    /// <summary>
    /// Bgr555 pixel loader
    /// </summary>
    internal sealed class Rgba32ToRgb565Converter : PixelRowWriter
    {
#pragma warning disable CS1591, CS0419, CS1587
        protected override void UnpackRows(byte[] inData, int inOffset, int inSize, int width, int height, byte[] outData, int outOffset, int outStride)
        {
            for (int i = 0; i < height; i++)
            {
                int rowStart = inOffset + (TargetStride * i);
                int outPos = i * outStride + outOffset;

                for (int j = 0; j < width; j++)
                {
                    // Each pixel starts four bytes after the previous one, and its fourth byte is
                    // not read. Input rows start TargetStride bytes apart.
                    int inPos = (j * 4) + rowStart;
                    byte blueValue = inData[inPos++];
                    byte greenValue = inData[inPos++];
                    byte redValue = inData[inPos];

                    // Each channel is rounded to 0..31. For example, input bytes 255, 0, 0 put 31
                    // into bits 10-14, giving 0x7C00, which is written as 0x00 and then 0x7C.
                    int rgbValue
                  = (31 & (int)((redValue / (double)byte.MaxValue) * 31 + 0.5))
                  | ((31 & (int)((greenValue / (double)byte.MaxValue) * 31 + 0.5)) << 5)
                  | ((31 & (int)((blueValue / (double)byte.MaxValue) * 31 + 0.5)) << 10);

                    outData[outPos++] = (byte)rgbValue;
                    outData[outPos++] = (byte)((rgbValue & 0xFF00) >> 8);
                }
            }
        }
    }
}
