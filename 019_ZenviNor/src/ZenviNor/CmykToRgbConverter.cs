/*
 * Converts 4-byte CMYK pixels into 4-byte output pixels whose last byte is 255. Input rows start
 * DestStride bytes apart, and output rows start outStride bytes apart.
 */
using System;

#pragma warning disable CS1591, CS0419, CS1587
namespace ZenviNor
{
    /// <summary>
    /// cmyk32 -> bgra32
    /// </summary>
    internal sealed class CmykToRgbConverter : PixelFormatConverter
    {
#pragma warning disable CS1591, CS0419, CS1587

        protected override void UnpackRows(byte[] inData, int inOffset, int inSize, int width, int height, byte[] outData, int outOffset, int outStride)
        {
            for (int i = 0; i < height; i++)
            {
                int rowStart = inOffset + (DestStride * i);
                int outPos = (i * outStride) + outOffset;

                int inPos = rowStart;
                for (int col = 0; col < width; col++)
                {
                    var cyan = 1 - ((((double)(inData[inPos++])) / 255));
                    var magenta = 1 - (((double)(inData[inPos++])) / 255);
                    var yellow = 1 - (((double)(inData[inPos++])) / 255);
                    var key = 1 - (((double)(inData[inPos++])) / 255);

                    // Each variable equals 1 - byte/255, so in terms of input bytes the outputs
                    // are Y·K/255, M·K/255 and C·K/255, in that order, then truncated. For
                    // example, Y 200 with K 255 gives 200, and any channel with K 0 gives 0.
                    outData[outPos++] = (byte)Math.Max(0, Math.Min(255, 255 * (1 - yellow) * (1 - key)));
                    outData[outPos++] = (byte)Math.Max(0, Math.Min(255, 255 * (1 - magenta) * (1 - key)));
                    outData[outPos++] = (byte)Math.Max(0, Math.Min(255, 255 * (1 - cyan) * (1 - key)));
                    outData[outPos++] = 255;
                }
            }
        }
    }
}
