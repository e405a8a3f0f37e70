/*
 * Loads 24-bit RGB pixel rows at 3 bytes per pixel. Byte rows are copied unchanged. Packed int
 * pixels are split into red, green and blue bytes, and the top byte is dropped.
 */
using SelneNo;
using System;

internal sealed class Rgb24PartialLoader : PartialPixelLoader5
{
    public Rgb24PartialLoader(IPartialRawDataLoader loader)
    {
        wrappedLoader = loader;
        cdro = PixelDataFormat.Rgb24BppPng;
    }

    protected override byte GetBytesPerPixel()
    {
        return 3;
    }

    protected override void ConvertRow(byte[] source, byte[] destination)
    {
        Array.Copy(source, destination, source.Length);
    }

    /// <summary>
    /// The destination needs count * 3 bytes from its offset. A pixel 0xFF112233 is written as
    /// 0x11, 0x22, 0x33, so the top byte is lost.
    /// </summary>
    protected override void ConvertRow(int[] pixels, int start, int count, byte[] destination, int destinationOffset = 0)
    {
        int target = destinationOffset;
        int index = start;
        for (int i = 0; i < count; i++)
        {
            int pixel;
            pixel = pixels[index++];
            destination[target++] = (byte)(pixel >> 16);
            destination[target++] = (byte)(pixel >> 8);
            destination[target++] = (byte)pixel;
        }
    }
}
