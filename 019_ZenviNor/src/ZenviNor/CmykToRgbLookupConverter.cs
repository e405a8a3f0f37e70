/*
 * Converts CMYK pixels to three output bytes in two steps. It first computes blue, green and red
 * from the four input bytes, then mixes them through the inherited buff table. Each output byte is
 * a sum of three table entries shifted right by 16.
 */
using System;

#pragma warning disable CS1591, CS0419, CS1587
namespace ZenviNor
{
    /// <summary>
    /// CMYK32 pixel loader using lookup tables
    /// </summary>
    internal sealed class CmykToRgbLookupConverter : ColorTableBuilder
    {
#pragma warning disable CS1591, CS0419, CS1587

        protected override void UnpackRows(byte[] inData, int inOffset, int inSize, int width, int height, byte[] outData, int outOffset, int outStride)
        {
            int inPos;
            for (int i = 0; i < height; i++)
            {
                int rowStart = inOffset + (DestStride * i);
                int outPos = i * outStride + outOffset;

                for (int col = 0; col < width; col++)
                {
                    // The input position is recomputed for each pixel from the format's channel
                    // count, so pixels start ChannelsCount bytes apart and only their first four
                    // bytes are read.
                    inPos = (col * DestFormat.ChannelsCount) + rowStart;
                    double cyan = 1 - (((double)(inData[inPos++])) / 255);
                    double magenta = 1 - (((double)(inData[inPos++])) / 255);
                    double yellow = 1 - (((double)(inData[inPos++])) / 255);
                    double key = 1 - (((double)(inData[inPos++])) / 255);

                    // In terms of input bytes, blue is C·K/255, green is M·K/255 and red is
                    // Y·K/255, each clamped to 0..255 and truncated.
                    byte blueValue = (byte)Math.Max(0, Math.Min(255, 255 * ((1 - cyan) * (1 - key))));
                    byte greenValue = (byte)Math.Max(0, Math.Min(255, 255 * ((1 - magenta) * (1 - key))));
                    byte redValue = (byte)Math.Max(0, Math.Min(255, 255 * ((1 - yellow)) * (1 - key)));


#pragma warning disable 675
                    // buff is read as 256-entry blocks. The first output byte uses offsets 0, 256
                    // and 512, the second uses 768, 1024 and 1280, and the third uses 1280, 1536
                    // and 1792. The highest index is therefore 2047, so buff needs at least 2048
                    // entries.
                    outData[outPos++] = (byte)((buff[blueValue] + buff[greenValue + 256] + buff[redValue + 512]) >> 16);
                    outData[outPos++] = (byte)((buff[blueValue + 768] + buff[greenValue + 1024] + buff[redValue + 1280]) >> 16);
                    outData[outPos++] = (byte)((buff[blueValue + 1280] + buff[greenValue + 1536] + buff[redValue + 1792]) >> 16);
#pragma warning restore 675
                }
            }
        }
    }
}
