/*
 * Reads a 22-byte header of one 32-bit field, six 16-bit fields, another 32-bit field and a 16-bit
 * checksum. It rejects the header when the checksum does not match. The stored edges give the
 * picture extent and an area test.
 */
using System;
using System.Drawing;
using System.IO;

internal sealed class WmfPlaceableHeader
{
    private uint key;

    private short handle;

    private short left;

    private short top;

    private short right;

    private short bottom;

    private short inch;

    private uint reserved;

    private short checksum;

    internal WmfPlaceableHeader()
    {
    }

    internal void Read(BinaryReader reader)
    {
        key = reader.ReadUInt32();
        handle = reader.ReadInt16();
        left = reader.ReadInt16();
        top = reader.ReadInt16();
        right = reader.ReadInt16();
        bottom = reader.ReadInt16();
        inch = reader.ReadInt16();
        reserved = reader.ReadUInt32();
        checksum = reader.ReadInt16();
        VerifyChecksum();
    }

    private void VerifyChecksum()
    {
        // The checksum is the XOR of the ten 16-bit words before it, with each 32-bit field split
        // into low and high halves. The casts keep the arithmetic at 16 bits.
        if ((short)(0 ^
             (short)key ^
             (short)(key >> 16) ^
             handle ^
             left ^
             top ^
             right ^
             bottom ^
             inch ^
             (short)reserved ^
             (short)(reserved >> 16))
           != checksum)
            throw new InvalidOperationException(StringTable.GetString(1522542178));
    }
    internal bool HasArea()
    {
        // Width and height must both be positive; equal or reversed edges count as no area.
        return right - left > 0 && bottom - top > 0;
    }

    internal RectangleF GetBounds()
    {
        // The rectangle starts at the origin, keeping only the extent.
        return new RectangleF(0, 0, right - left, bottom - top);
    }

    internal int GetInch()
    {
        return inch;
    }
}
