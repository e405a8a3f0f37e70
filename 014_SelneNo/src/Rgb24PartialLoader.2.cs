/*
 * Supplies 24-bit RGB rows to a JPEG pixel loader. It either copies bytes as they are or unpacks
 * each packed int pixel into three bytes.
 */
using System;
using System.Runtime.CompilerServices;
using SelneNo;

internal sealed class Rgb24PartialLoader : JpegPixelLoader
{
    public Rgb24PartialLoader(IPartialRawDataLoader imageLoader)
    {
        InnerLoader = imageLoader;
        PixelFormat = PixelDataFormat.Rgb24BppPng;
    }

    [SpecialName]
    protected override byte GetComponentCount()
    {
        return 3;
    }

    protected override void ConvertRow(byte[] source, byte[] destination)
    {
        // Copies source.Length bytes, so destination must be at least as long as source.
        Array.Copy(source, destination, source.Length);
    }

    protected override void ConvertRow(int[] source, int sourceStartIndex, int count, byte[] destination, int destinationStartIndex = 0)
    {
        int num = destinationStartIndex;
        int num2 = sourceStartIndex;
        for (int i = 0; i < count; i++)
        {
            // Bits 16–23, 8–15 and 0–7 give R, G and B, so 0x00112233 becomes 0x11, 0x22, 0x33 and
            // the top byte is dropped. Each call writes 3 × count bytes.
            int num3 = source[num2++];
            destination[num++] = (byte)(num3 >> 16);
            destination[num++] = (byte)(num3 >> 8);
            destination[num++] = (byte)num3;
        }
    }
}
