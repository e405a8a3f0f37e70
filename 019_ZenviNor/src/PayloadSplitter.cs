/*
 * Parses a SectionHeader7 from the payload and splits the payload into three new arrays. Prefix
 * runs from offset 10 up to PixelCount, Middle from PixelCount up to Length, and Suffix from
 * Length to the end.
 */
using System;

internal sealed class PayloadSplitter
{
    public SectionHeader7 Header;

    public byte[] Prefix;

    public byte[] Middle;

    public byte[] Suffix;

    public PayloadSplitter(byte[] corePayload)
    {
        Header = new SectionHeader7(corePayload);
        // A tag other than 3, or a PixelCount not below Length, throws InvalidOperationException
        // before any bytes are copied. Header is already assigned at that point.
        if (Header.tag != 3)
        {
            throw new InvalidOperationException("SmartBlur + COLOR_TYPE = " + Header.tag);
        }

        if (Header.Length <= Header.PixelCount)
        {
            throw new InvalidOperationException("SmartBlur + PIXEL_COUNT must be smaller than LENGTH");
        }

        // Example: PixelCount 30, Length 50 and a 64-byte payload give arrays of 20, 20 and 14
        // bytes. A PixelCount below 10, or a Length past the payload end, makes a size negative
        // and throws.
        Prefix = new byte[Header.PixelCount - 10];
        Middle = new byte[Header.Length - Header.PixelCount];
        Suffix = new byte[corePayload.Length - Header.Length];
        Buffer.BlockCopy(corePayload, 10, Prefix, 0, Prefix.Length);
        Buffer.BlockCopy(corePayload, Header.PixelCount, Middle, 0, Middle.Length);
        Buffer.BlockCopy(corePayload, Header.Length, Suffix, 0, Suffix.Length);
    }
}
