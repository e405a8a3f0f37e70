/*
 * Writes each int pixel as three bytes, bits 16 to 23 first and bits 0 to 7 last, and declares a
 * group size of three to match. CopyBlock copies the source block unchanged.
 */
using System;

internal sealed class Packed24Encoder : ColorTransformBase
{
    public Packed24Encoder(IProcessor processor)
    {
        bsx = processor;
        v = PixelFormat2.GetRgb24();
    }

    protected override byte GroupSize
    {
        get
        {
            return 3;
        }
    }

    protected override void CopyBlock(byte[] source, byte[] destination)
    {
        Array.Copy(source, destination, source.Length);
    }

    protected override void Encode24(int[] pixels, int start, int count, byte[] output, int offset = 0)
    {
        int outIndex = offset;
        int inIndex = start;
        for (int i = 0; i < count; i++)
        {
            // Bits 24 to 31 are dropped: 0x7F112233 becomes 0x11, 0x22, 0x33.
            int pixel = pixels[inIndex++];
            output[outIndex++] = (byte)((uint)pixel >> 16);
            output[outIndex++] = (byte)((uint)pixel >> 8);
            output[outIndex++] = (byte)pixel;
        }
    }
}
