/*
 * Validates a fixed-size binary header and, on success, builds a new BinaryImageHeader from four
 * 16-bit fields and a payload copied from just after the header. TryDecode reports each broken
 * rule by returning false without throwing, with codec left null.
 */
using System;

internal sealed partial class BinaryImageHeader : FrameCodec
{
    /// <summary>
    /// The result, 12, is both the shortest array TryDecode accepts and the offset where payload
    /// copying begins.
    /// </summary>
    protected override int __n4f1c413cefe3b0c3cb3e114e()
    {
        return
            12;
    }
    protected override byte FillValue()
    {
        return
            20;
    }
    protected override bool TryDecode(int length, byte[] header, out FrameCodec codec)
    {
        codec =
            null;
        if (header.Length < __n4f1c413cefe3b0c3cb3e114e())
        {
            return
                false;
        }
        if (header[0] != FillValue())
        {
            return
                false;
        }
        if (header[2] != 1)
        {
            return
                false;
        }
        // Each field is the low byte plus the high byte times 256, so bytes 0x10 and 0x01 give
        // 272; a zero field is rejected.
        int wordAt4 = header[4] +
                header[5] *
                256;
        if (wordAt4 <= 0)
        {
            return
                false;
        }
        int wordAt6 = header[6] +
                header[7] *
                256;
        if (wordAt6 <= 0)
        {
            return
                false;
        }
        int wordAt8 = header[8] +
                header[9] *
                256;
        if (wordAt8 <= 0)
        {
            return
                false;
        }
        int wordAt10 = header[10] +
                header[11] *
                256;
        if (wordAt10 <= 0)
        {
            return
                false;
        }
        if (wordAt10 != wordAt8)
        {
            return
                false;
        }
        if (header.Length - __n4f1c413cefe3b0c3cb3e114e() < length)
        {
            return
                false;
        }
        byte[] payload = new byte[length];
        Array.Copy(header, __n4f1c413cefe3b0c3cb3e114e(), payload, 0, length);
        // The field at offset 6 is passed before the one at offset 4.
        codec =
            new BinaryImageHeader(wordAt6, wordAt4, payload, wordAt8);
        return
            true;
    }
}
