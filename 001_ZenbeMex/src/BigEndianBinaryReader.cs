/*
 * Provides a BinaryReader whose numeric reads can treat the stream as big-endian: when the flag is
 * set, each read takes the exact number of raw bytes, reverses them and converts them with
 * BitConverter. Otherwise every read defers to the base little-endian implementation. The two
 * constructors without an isBigEndian argument leave the flag false.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

internal sealed class BigEndianBinaryReader : BinaryReader
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool bigEndian;

    public BigEndianBinaryReader(Stream stream) : base(stream)
    {
    }

    public BigEndianBinaryReader(Stream stream, Encoding encoding) : base(stream, encoding)
    {
    }

    public BigEndianBinaryReader(Stream stream, Encoding encoding, bool isBigEndian) : base(stream, encoding)
    {
        bigEndian = isBigEndian;
    }

    /// <summary>
    /// The flag also picks the text encoding, BigEndianUnicode when true and UTF8 when false, which
    /// affects the inherited string and char reads.
    /// </summary>
    public BigEndianBinaryReader(Stream stream, bool isBigEndian) : base(stream, isBigEndian ? Encoding.BigEndianUnicode : Encoding.UTF8)
    {
        bigEndian = isBigEndian;
    }

    public override decimal ReadDecimal()
    {
        if (bigEndian)
        {
            // Reversing all 16 bytes also reverses the order of the four ints, so the stream must
            // hold flags, hi, mid and lo in that order, each big-endian, to reach the lo, mid, hi,
            // flags order the decimal constructor takes.
            byte[] bytes = ReadBytes(16);
            Array.Reverse(bytes);
            return new decimal(new int[] { BitConverter.ToInt32(bytes, 0), BitConverter.ToInt32(bytes, 4), BitConverter.ToInt32(bytes, 8), BitConverter.ToInt32(bytes, 12) });
        }

        return base.ReadDecimal();
    }

    public override double ReadDouble()
    {
        if (bigEndian)
        {
            // Reversal turns stream order into the order BitConverter expects on a little-endian
            // host; for example the bytes 3F F0 00 00 00 00 00 00 become 1.0.
            byte[] bytes = ReadBytes(8);
            Array.Reverse(bytes);
            return BitConverter.ToDouble(bytes, 0);
        }

        return base.ReadDouble();
    }

    public override short ReadInt16()
    {
        if (bigEndian)
        {
            // For example the stream bytes 01 02 are reversed to 02 01 and read as 258. At end of
            // stream ReadBytes returns fewer bytes, so the conversion throws an ArgumentException
            // where the base reader would throw EndOfStreamException.
            byte[] bytes = ReadBytes(2);
            Array.Reverse(bytes);
            return BitConverter.ToInt16(bytes, 0);
        }

        return base.ReadInt16();
    }

    public override int ReadInt32()
    {
        if (bigEndian)
        {
            byte[] bytes = ReadBytes(4);
            Array.Reverse(bytes);
            return BitConverter.ToInt32(bytes, 0);
        }

        return base.ReadInt32();
    }

    public override long ReadInt64()
    {
        if (bigEndian)
        {
            byte[] bytes = ReadBytes(8);
            Array.Reverse(bytes);
            return BitConverter.ToInt64(bytes, 0);
        }

        return base.ReadInt64();
    }

    public override float ReadSingle()
    {
        if (bigEndian)
        {
            byte[] bytes = ReadBytes(4);
            Array.Reverse(bytes);
            return BitConverter.ToSingle(bytes, 0);
        }

        return base.ReadSingle();
    }

    public override ushort ReadUInt16()
    {
        if (bigEndian)
        {
            byte[] bytes = ReadBytes(2);
            Array.Reverse(bytes);
            return BitConverter.ToUInt16(bytes, 0);
        }

        return base.ReadUInt16();
    }

    public override uint ReadUInt32()
    {
        if (bigEndian)
        {
            byte[] bytes = ReadBytes(4);
            Array.Reverse(bytes);
            return BitConverter.ToUInt32(bytes, 0);
        }

        return base.ReadUInt32();
    }

    public override ulong ReadUInt64()
    {
        if (bigEndian)
        {
            byte[] bytes = ReadBytes(8);
            Array.Reverse(bytes);
            return BitConverter.ToUInt64(bytes, 0);
        }

        return base.ReadUInt64();
    }
}
