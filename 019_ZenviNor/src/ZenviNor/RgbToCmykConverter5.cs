/*
 * Converts 4-byte pixels into four CMYK bytes and skips the fourth input byte. The first three
 * bytes are each inverted to 1 - byte/255. Black is the smallest of the three, and the other three
 * are rescaled by 1 - K. Input rows start DestStride bytes apart.
 */
using System;

#pragma warning disable CS1591, CS0419, CS1587
namespace ZenviNor
{
    /// <summary>
    /// Converts 32-bit RGB pixels to CMYK
    /// </summary>
    internal sealed class RgbToCmykConverter5 : PixelFormatConverter
    {
#pragma warning disable CS1591, CS0419, CS1587
        protected override void UnpackRows(byte[] inData, int inOffset, int inSize, int width, int height, byte[] outData, int outOffset, int outStride)
        {
            for (int i = 0; i < height; i++)
            {
                int rowStart = inOffset + (DestStride * i);
                int outPos = i * outStride + outOffset;

                int inPos = rowStart;

                for (int col = 0; col < width; col++)
                {
                    double cyan = 1 - (((double)(inData[inPos++])) / 255);
                    double magenta = 1 - (((double)(inData[inPos++])) / 255);
                    double yellow = 1 - (((double)(inData[inPos++])) / 255);
                    inPos++;

                    var keyRate = Math.Min(Math.Min(Math.Min(1, cyan), magenta), yellow);

                    // When all three input bytes are near 0, K is about 1 and 1 - K is close to
                    // zero, so C, M and Y are set to 0 instead of being divided by it.
                    if (Math.Abs(keyRate - 1) < 0.001)
                    {
                        cyan = magenta = yellow = 0;
                    }
                    else
                    {
                        // For example, input bytes 255, 128, 0 give c 0, m 127/255, y 1 and K 0,
                        // so the output is 0, about 127, 255 and 0.
                        cyan = (cyan - keyRate) / (1 - keyRate);
                        magenta = (magenta - keyRate) / (1 - keyRate);
                        yellow = (yellow - keyRate) / (1 - keyRate);
                    }

                    // Each value is clamped to 0..255 and truncated when cast to a byte.
                    outData[outPos++] = (byte)Math.Max(0, Math.Min(255, 255 * cyan));
                    outData[outPos++] = (byte)Math.Max(0, Math.Min(255, 255 * magenta));
                    outData[outPos++] = (byte)Math.Max(0, Math.Min(255, 255 * yellow));
                    outData[outPos++] = (byte)Math.Max(0, Math.Min(255, 255 * keyRate));
                }
            }
        }
    }
}
