/*
 * Turns a run of 32-bit ARGB pixels into a new byte array of red, green and blue bytes, dropping
 * alpha, for the raster encoder interface.
 */
using Aspose.PSD;
using System;

internal class ArgbToRgbConverter2 : IRasterEncoder
{
    public ArgbToRgbConverter2()
    {
    }

    internal static int[] ChannelShifts = new int[] { 0x10, 8, 0, 0x18 };
    public byte[] EncodeRows(int[] argb, int offset, int count)
    {
        if (argb == null) {
            throw new ArgumentNullException(StringTable.DecodeString(2109606789));
        }
        if ((offset + count) > argb.Length) {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109606832));
        }
        int outIndex = 0;
        int i = 0;
        int pixel = 0;
        // The buffer gets ChannelsCount bytes per pixel and the loop fills the first three of each
        // slot, so 4 pixels at three channels make 12 bytes.
        int length = count * PixelDataFormat.Rgb24Bpp.ChannelsCount;
        byte[] result = new byte[length];
        while (i < count)
        {
            outIndex = i * PixelDataFormat.Rgb24Bpp.ChannelsCount;
            pixel = argb[offset + i];
            // Each byte cast keeps the low eight bits of the shifted value: bits 16 to 23 are red,
            // 8 to 15 green, 0 to 7 blue; the top byte is never read.
            byte red = (byte)(pixel >> 0x10);
            byte green = (byte)(pixel >> 8);
            byte blue = (byte)pixel;
            result[outIndex++] = red;
            result[outIndex++] = green;
            result[outIndex++] = blue;
            i++;
        }
        return result;
    }
}
