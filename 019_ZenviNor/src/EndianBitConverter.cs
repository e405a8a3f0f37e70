/*
 * Static helpers that pack and unpack integers in big- and little-endian byte order, turn bool
 * arrays and BitArray ranges into integers, clamp values to bit ranges, and read one shared codec
 * table. No method keeps state. Overloads without an offset pass 0 to the offset version. The byte
 * readers and writers don't check bounds, so callers must supply room for every byte touched.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal static class EndianBitConverter
{
    /// <summary>
    /// Shifting left by 9 multiplies by 512, so 3 becomes 1536.
    /// </summary>
    public static int ToQ9(int a)
    {
        return a << 9;
    }

    /// <summary>
    /// Returns 1 when bit b of a is set and 0 otherwise. For a = 5 (binary 101), b = 2 gives 1 and
    /// b = 1 gives 0.
    /// </summary>
    public static byte TestBit(int a, int b)
    {
        return (byte)((a & (1 << b)) != 0 ? 1 : 0);
    }

    /// <summary>
    /// BitArray puts element 0 in the lowest bit of the first byte, so {true, false, true} yields
    /// the byte 5. The result holds one byte only.
    /// </summary>
    public static byte[] BoolsToBytes(bool[] a)
    {
        byte[] b = new byte[1];
        var e = new BitArray(a);
        e.CopyTo(b, 0);
        return b;
    }

    /// <summary>
    /// Uses the same bit order as the byte version but fills one int, so element 0 is the least
    /// significant bit and at most 32 flags fit.
    /// </summary>
    public static int BoolsToInt(bool[] a)
    {
        int[] b = new int[1];
        var e = new BitArray(a);
        e.CopyTo(b, 0);
        return b[0];
    }

    public static int ReadBitRange(BitArray a, int b, int c, bool d)
    {
        int e = b + c;
        // A range that runs past the end of the BitArray yields 0 rather than a partial read.
        if (e > a.Count)
        {
            return 0;
        }

        var f = new bool[c];
        // Bit b becomes the lowest bit of the result, so bits b..b+2 reading true, true, false
        // give 3.
        for (int g = b; g < e; ++g)
        {
            f[g - b] = a[g];
        }

        return BoolsToInt(f);
    }

    public static int ReadBits(BitArray a, int b, int c)
    {
        return ReadBitRange(a, b, c, false);
    }

    public static byte ClampToByte(int v)
    {
        // Values already in 0..255 pass through. Otherwise -v >> 31 is -1 for values above 255,
        // giving 255, and 0 for negatives, so 300 becomes 255 and -4 becomes 0.
        if ((v & -256) == 0)
        {
            return (byte)v;
        }

        return (byte)(-v >> 31);
    }

    /// <summary>
    /// Clamps like ClampToByte but to 0..2^b - 1, widened to long with the upper 32 bits cleared.
    /// With b = 4, 9 stays 9, 20 becomes 15 and -3 becomes 0.
    /// </summary>
    public static long MaskBits(int a, int b)
    {
        if ((a & ~((1 << b) - 1)) == 0)
        {
            return 4294967295L & a;
        }

        return 4294967295L & ((-a >> 31) & ((1 << b) - 1));
    }

    /// <summary>
    /// Writes the most significant byte first, so 0x01020304 lands as 01 02 03 04 starting at index
    /// c.
    /// </summary>
    public static void WriteInt32(byte[] a, int b, int c)
    {
        a[c] = (byte)(b >> 24);
        a[c + 1] = (byte)(b >> 16);
        a[c + 2] = (byte)(b >> 8);
        a[c + 3] = (byte)b;
    }

    public static void WriteInt32(IList<byte> a, int b, int c)
    {
        a[c] = (byte)(b >> 24);
        a[c + 1] = (byte)(b >> 16);
        a[c + 2] = (byte)(b >> 8);
        a[c + 3] = (byte)b;
    }

    public static void WriteInt32(byte[] a, int b)
    {
        WriteInt32(a, b, 0);
    }

    public static void CopyFourBytes(byte[] a, byte[] b, int c, int g)
    {
        for (int i = 0; i < 4; ++i)
        {
            a[c + i] = b[g + i];
        }
    }

    public static void CopyFourBytes(IList<byte> a, IList<byte> b, int c, int g)
    {
        for (int i = 0; i < 4; ++i)
        {
            a[c + i] = b[g + i];
        }
    }

    public static void CopyFourBytes(byte[] a, byte[] b, int c)
    {
        for (int g = 0; g < 4; ++g)
        {
            a[c + g] = b[g];
        }
    }

    public static void CopyFourBytes(byte[] a, byte[] b)
    {
        for (int c = 0; c < 4; ++c)
        {
            a[c] = b[c];
        }
    }

    /// <summary>
    /// Writes the least significant byte first, so 0x01020304 lands as 04 03 02 01 starting at
    /// index c.
    /// </summary>
    public static void WriteInt32LittleEndian(IList<byte> a, int b, int c)
    {
        a[c + 3] = (byte)(b >> 24);
        a[c + 2] = (byte)(b >> 16);
        a[c + 1] = (byte)(b >> 8);
        a[c] = (byte)b;
    }

    public static void WriteInt32LittleEndian(byte[] a, int b)
    {
        a[3] = (byte)(b >> 24);
        a[2] = (byte)(b >> 16);
        a[1] = (byte)(b >> 8);
        a[0] = (byte)b;
    }

    public static void WriteUInt64BigEndian(byte[] a, ulong b, int c)
    {
        a[c] = (byte)(b >> 56);
        a[c + 1] = (byte)(b >> 48);
        a[c + 2] = (byte)(b >> 40);
        a[c + 3] = (byte)(b >> 32);
        a[c + 4] = (byte)(b >> 24);
        a[c + 5] = (byte)(b >> 16);
        a[c + 6] = (byte)(b >> 8);
        a[c + 7] = (byte)b;
    }

    public static void WriteUInt64BigEndian(byte[] a, ulong b)
    {
        WriteUInt64BigEndian(a, b, 0);
    }

    public static byte[] ToBigEndianBytes(int a)
    {
        byte[] b = new byte[4];
        WriteInt32(b, a);
        return b;
    }

    public static byte[] ToLittleEndianBytes(int a)
    {
        byte[] b = new byte[4];
        WriteInt32LittleEndian(b, a);
        return b;
    }

    /// <summary>
    /// The parts are not masked, so each must lie in 0..255 or it spills into the neighbouring
    /// byte.
    /// </summary>
    public static int PackBigEndian(int a, int b, int c, int g)
    {
        return (a << 24) | (b << 16) | (c << 8) | g;
    }

    public static int ReadInt16BigEndian(byte[] a, int b)
    {
        // The bytes widen to int before shifting, so the result lies in 0..65535 and is never
        // negative.
        return (a[b] << 8) | a[b + 1];
    }

    public static int ReadInt16BigEndian(byte[] a)
    {
        return ReadInt16BigEndian(a, 0);
    }

    public static int ReadInt24BigEndian(byte[] a, int b)
    {
        return (a[b] << 16) | (a[b + 1] << 8) | a[b + 2];
    }

    public static int ReadInt24BigEndian(byte[] a)
    {
        return ReadInt24BigEndian(a, 0);
    }

    public static int ReadInt32BigEndian(byte[] a, int b)
    {
        // Shifting the first byte by 24 reaches the sign bit, so a first byte of 0x80 or more
        // gives a negative int.
        return (a[b] << 24) | (a[b + 1] << 16) | (a[b + 2] << 8) | a[b + 3];
    }

    public static int ReadInt32BigEndian(byte[] a)
    {
        return ReadInt32BigEndian(a, 0);
    }

    public static long ReadInt64BigEndian(byte[] a, int b)
    {
        // The value is built as a ulong and then reinterpreted, so a first byte of 0x80 or more
        // yields a negative long.
        ulong e = ((ulong)a[b] << 56) | ((ulong)a[b + 1] << 48) | ((ulong)a[b + 2] << 40) | ((ulong)a[b + 3] << 32)
                  | ((ulong)a[b + 4] << 24) | ((ulong)a[b + 5] << 16) | ((ulong)a[b + 6] << 8) | a[b + 7];
        return (long)e;
    }

    public static long ReadInt64BigEndian(byte[] a)
    {
        return ReadInt64BigEndian(a, 0);
    }

    public static int SwapEndian32(int a)
    {
        // Reverses byte order, so 0x11223344 becomes 0x44332211. The top-byte mask is a long, so
        // that shift works on a non-negative value and brings in no sign bits.
        int d = ((a & 255) << 24) | ((a & 65280) << 8);
        return (int)(d | ((a & 16711680) >> 8) | ((a & 4278190080L) >> 24));
    }

    public static int ReadUInt16LittleEndian(byte[] a, int b)
    {
        return (a[b + 1] << 8) | a[b];
    }

    public static int ReadUInt16LittleEndian(byte[] a)
    {
        return ReadUInt16LittleEndian(a, 0);
    }

    public static int ReadInt24LittleEndian(byte[] a, int b)
    {
        return (a[b + 2] << 16) | (a[b + 1] << 8) | a[b];
    }

    public static int ReadInt24LittleEndian(byte[] a)
    {
        return ReadInt24LittleEndian(a, 0);
    }

    public static int ReadInt32LittleEndian(IList<byte> a, int b)
    {
        return (a[b + 3] << 24) | (a[b + 2] << 16) | (a[b + 1] << 8) | a[b];
    }

    public static int ReadInt32LittleEndian(byte[] a)
    {
        return ReadInt32LittleEndian((IList<byte>)a, 0);
    }

    public static long ReadInt64LittleEndian(byte[] a, int b)
    {
        ulong e = ((ulong)a[b + 7] << 56) | ((ulong)a[b + 6] << 48) | ((ulong)a[b + 5] << 40) | ((ulong)a[b + 4] << 32)
                  | ((ulong)a[b + 3] << 24) | ((ulong)a[b + 2] << 16) | ((ulong)a[b + 1] << 8) | a[b];
        return (long)e;
    }

    public static long ReadInt64LittleEndian(byte[] a)
    {
        return ReadInt64LittleEndian(a, 0);
    }

    public static int ReadByte(byte[] a, int b)
    {
        return a[b];
    }

    public static int ReadByte(byte[] a)
    {
        return ReadByte(a, 0);
    }

    public static int RepeatByteToInt32(int a)
    {
        // 16843009 is 0x01010101, so a byte value is copied into all four bytes and 0xAB becomes
        // 0xABABABAB.
        return a * 16843009;
    }

    public static int LookupCoefficient(bool a, byte b)
    {
        // When a is true the index is mirrored, so b = 10 reads entry 245 instead of entry 10.
        if (a)
        {
            return CodecTables.Table45[255 - b];
        }

        return CodecTables.Table45[b];
    }
}
