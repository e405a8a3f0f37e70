/*
 * Turns gray samples into two-byte 5-5-5 pixels stored low byte first, with the same 5-bit level
 * in all three fields.
 */
#pragma warning disable CS1591, CS0419, CS1587
namespace ZenviNor
{
    /// <summary>
    /// Gray to Bgr555 pixel loader
    /// </summary>
    internal sealed class Gray8ToRgb565Converter : PixelRowWriter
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
                    // Reads only every second input byte, and input rows start TargetStride bytes
                    // apart.
                    int inPos = (j * 2) + rowStart;
                    var data = inData[inPos];
                    // Gray is scaled to 0..31 with rounding. For example, 128 gives 128/255·31 +
                    // 0.5 ≈ 16.06, so 16, and the packed pixel is 16 | 16<<5 | 16<<10 = 0x4210,
                    // leaving bit 15 clear.
                    int rgbValue
                  = ((31 & (int)((data / (double)byte.MaxValue) * 31 + 0.5)))
                  | ((31 & (int)((data / (double)byte.MaxValue) * 31 + 0.5)) << 5)
                  | ((31 & (int)((data / (double)byte.MaxValue) * 31 + 0.5)) << 10);
                    outData[outPos++] = (byte)rgbValue;
                    outData[outPos++] = (byte)((rgbValue & 0xFF00) >> 8);
                }
            }
        }
    }
}
