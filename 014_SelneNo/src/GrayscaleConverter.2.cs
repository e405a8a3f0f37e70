/*
 * Decodes 8-bit grayscale by copying bytes unchanged: a single pixel writes one byte and reports
 * 1, and a block copies bytesToDecode bytes from the start of source into buffer at bufferIndex.
 */
using System;
using SelneNo;

internal class GrayscaleConverter : PixelRunDecoder
{
    public GrayscaleConverter()
    {
    }


    public override PixelDataFormat GetPixelFormat()
        => PixelDataFormat.Grayscale;

    // 8-bit data copy
    public override int DecodeByte(
        byte sourcePixel, byte[] result, int offset)
    {
        result[offset] = sourcePixel;
        return 1;
    }

    public override int DecodeBlock(
        byte[] source,
        byte[] buffer,
        int bufferIndex,
        int bytesToDecode)
    {
        Array.Copy(source, 0, buffer, bufferIndex, bytesToDecode);
        return bytesToDecode;
    }
}
