/*
 * Converts a slice of packed ARGB integers into a flat byte array with red, green and blue bytes
 * for each pixel, dropping alpha.
 */
using SelneNo;

using System;

[Tag]
internal class ArgbToRgb24Converter : IBlockEncoder
{
    internal static int[] argbBuffer;

    public byte[] Encode(int[] argb, int offset, int length)
    {
        if (argb == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312971464));
        }

        if (offset + length > argb.Length)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312971487));
        }

        // The output holds length times the format's channel count bytes, so a zero length gives
        // an empty array.
        byte[] bytes = new byte[length * PixelDataFormat.Rgb24Bpp.ChannelsCount];
        for (int i = 0; i < length; i++)
        {
            var pos = i * PixelDataFormat.Rgb24Bpp.ChannelsCount;

            //Extract RGB Components
            var pixel = argb[offset + i];
            // Each cast to byte keeps only the low eight bits, so pixel 0xFF336699 gives r 0x33, g
            // 0x66 and b 0x99.
            var r = (byte)(pixel >> 16);
            var g = (byte)(pixel >> 8);
            var b = (byte)pixel;

            bytes[pos++] = r;
            bytes[pos++] = g;
            bytes[pos++] = b;
        }

        return bytes;
    }

}
