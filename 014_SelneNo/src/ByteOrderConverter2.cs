/*
 * Stateless static helpers that turn integers into byte sequences and back in big- and
 * little-endian order, pack bool arrays into integers through BitArray, and clamp values into a
 * byte or a bit range. Readers build a value by shifting each byte into place, and writers take it
 * apart by shifting right and truncating to byte. Overloads without an offset call their offset
 * variants with 0, and IList overloads hand work to the array overloads when
 * ArrayUtils.TryGetArray yields an array. Only ReadBitRange checks bounds itself, so callers must
 * leave room for every byte read or written.
 */
using SelneNo.Exif;
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
internal static class ByteOrderConverter2
{
    /// <summary>
    /// Multiplies by 512 through a shift; bits pushed past bit 31 are lost, so inputs above 2^22 -
    /// 1 wrap.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int ShiftLeft9(int value)
    {
        return value << 9;
    }

    /// <summary>
    /// Yields 1 when the bit at offset is set, else 0; value 5 (binary 101) gives 1 at offset 2 and
    /// 0 at offset 1.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static byte TestBit(int value, int offset)
    {
        return (byte)((value & (1 << offset)) != 0 ? 1 : 0);
    }

    /// <summary>
    /// BitArray puts values[0] in the lowest bit of the first byte, so {true, false, true} becomes
    /// 5; more than eight entries do not fit the one-byte destination and CopyTo throws.
    /// </summary>
    [MethodImpl]
    public static byte[] BoolsToBytes(bool[] values)
    {
        var bits = new BitArray(values);
        var result = new byte[1];

        bits.CopyTo(result, 0);

        return result;
    }

    /// <summary>
    /// Same packing into one int: values[0] becomes bit 0, so {false, true, true} yields 6; more
    /// than 32 entries overflow the single-element array and CopyTo throws, and a true at index 31
    /// makes the result negative.
    /// </summary>
    [MethodImpl]
    public static int BoolsToInt(bool[] values)
    {
        var bits = new BitArray(values);
        var result = new int[1];

        bits.CopyTo(result, 0);

        return result[0];
    }

    /// <summary>
    /// Copies bits offset through offset + length - 1 so that src[offset] lands in bit 0, then
    /// packs them with BoolsToInt; a range past src.Count returns 0 instead of throwing. Example:
    /// src 1,0,1,1 with offset 1 and length 3 gives 0,1,1, which is 6.
    /// </summary>
    public static int ReadBitRange(BitArray src, int offset, int length, bool forceAligned)
    {
        var end = offset + length;
        if (end > src.Count)
        {
            return 0;
        }

        var values = new bool[length];
        for (var i = offset; i < end; i++)
        {
            values[i - offset] = src[i];
        }

        return BoolsToInt(values);
    }

    public static int ReadBits(BitArray src, int offset, int length)
    {
        return ReadBitRange(src, offset, length, false);
    }

    /// <summary>
    /// Values in 0..255 pass through; otherwise -value &gt;&gt; 31 is all ones for values above 255
    /// and zero for negatives, so 300 becomes 255 and -5 becomes 0.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static byte ClampToByte(int value)
    {
        if ((value & ~0xFF) == 0)
        {
            return (byte)value;
        }

        return (byte)(-value >> 31);
    }

    /// <summary>
    /// Clamps into 0..2^length - 1 with the same sign trick: with length 4, 9 stays 9, 20 becomes
    /// 15 and -3 becomes 0. The uint constant widens the result to long, so it is never negative.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static long LowBitsMask(int value, int length)
    {
        if ((value & ~((1 << length) - 1)) == 0)
        {
            return 0xFFFFFFFF & value;
        }

        var mask = (1 << length) - 1;
        unchecked
        {
            return 0xFFFFFFFF & (mask & (-value >> 31));
        }
    }

    /// <summary>
    /// BinaryPrimitives throws when fewer than four bytes remain after offset.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void WriteInt32BigEndian(Span<byte> dst, int value, int offset)
    {
        BinaryPrimitives.WriteInt32BigEndian(dst.Slice(offset), value);
    }

    /// <summary>
    /// Most significant byte first: 0x01020304 gives 01 02 03 04.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void WriteInt32BigEndian(byte[] dst, int value, int offset)
    {
        dst[offset] = (byte)(value >> 24);
        dst[offset + 1] = (byte)(value >> 16);
        dst[offset + 2] = (byte)(value >> 8);
        dst[offset + 3] = (byte)value;
    }

    /// <summary>
    /// Without an array from ArrayUtils.TryGetArray it writes through the list indexer; both paths
    /// write the same four bytes at offset.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void WriteInt32BigEndian(IList<byte> dst, int value, int offset)
    {
        byte[] dstArray;
        if (ArrayUtils.TryGetArray(dst, out dstArray))
        {
            WriteInt32BigEndian(dstArray, value, offset);
            return;
        }
        dst[offset] = (byte)(value >> 24);
        dst[offset + 1] = (byte)(value >> 16);
        dst[offset + 2] = (byte)(value >> 8);
        dst[offset + 3] = (byte)value;
    }

    /// <summary>
    /// Copies src[srcOffset..srcOffset + 3] to dst[dstOffset..dstOffset + 3]; the following
    /// overloads differ only in which side is an IList.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void CopyFourBytes(byte[] dst, byte[] src, int dstOffset, int srcOffset)
    {
        for (int i = 0; i < 4; i++)
        {
            dst[dstOffset + i] = src[srcOffset + i];
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void CopyFourBytes(IList<byte> dst, IList<byte> src, int dstOffset, int srcOffset)
    {
        for (int i = 0; i < 4; i++)
        {
            dst[dstOffset + i] = src[srcOffset + i];
        }
    }

    /// <summary>
    /// Uses Array.Copy when the destination list yields an array, else copies element by element.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void CopyFourBytes(IList<byte> dst, byte[] src, int dstOffset, int srcOffset)
    {
        byte[] dstAsr;
        if (ArrayUtils.TryGetArray(dst, out dstAsr))
        {
            System.Array.Copy(src, srcOffset, dstAsr, dstOffset, 4);
        }
        else
        {
            for (int i = 0; i < 4; i++)
            {
                dst[dstOffset + i] = (byte)(src[srcOffset + i]);
            }
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void CopyFourBytes(byte[] dst, IList<byte> src, int dstOffset, int srcOffset)
    {
        for (int i = 0; i < 4; i++)
        {
            dst[dstOffset + i] = src[srcOffset + i];
        }
    }

    /// <summary>
    /// Copies only the first four bytes of src, to dstOffset.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void CopyFourBytes(byte[] dst, byte[] src, int dstOffset)
    {
        System.Array.Copy(src, 0, dst, dstOffset, 4);
    }

    /// <summary>
    /// Least significant byte first: 0x01020304 becomes 04 03 02 01 from offset.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void WriteInt32LittleEndian(IList<byte> dst, int value, int offset)
    {
        dst[offset + 3] = (byte)(value >> 24);
        dst[offset + 2] = (byte)(value >> 16);
        dst[offset + 1] = (byte)(value >> 8);
        dst[offset] = (byte)value;
    }

    /// <summary>
    /// Always writes indices 0 to 3 of dst.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void WriteInt32LittleEndian(byte[] dst, int value)
    {
        dst[3] = (byte)(value >> 24);
        dst[2] = (byte)(value >> 16);
        dst[1] = (byte)(value >> 8);
        dst[0] = (byte)value;
    }

    /// <summary>
    /// Eight bytes, most significant first; shifting a ulong carries no sign, so each byte is just
    /// its 8 bits.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void WriteUInt64BigEndian(byte[] dst, ulong value, int offset)
    {
        dst[offset] = (byte)(value >> 56);
        dst[offset + 1] = (byte)(value >> 48);
        dst[offset + 2] = (byte)(value >> 40);
        dst[offset + 3] = (byte)(value >> 32);
        dst[offset + 4] = (byte)(value >> 24);
        dst[offset + 5] = (byte)(value >> 16);
        dst[offset + 6] = (byte)(value >> 8);
        dst[offset + 7] = (byte)value;
    }

    [MethodImpl]
    public static void WriteUInt64BigEndian(byte[] dst, ulong value)
    {
        WriteUInt64BigEndian(dst, value, 0);
    }

    /// <summary>
    /// Allocates a fresh four-byte array per call; ToLittleEndianBytes below mirrors it in reverse
    /// order.
    /// </summary>
    [DebuggerStepThrough]
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static byte[] ToBigEndianBytes(int value)
    {
        var result = new byte[4];
        WriteInt32BigEndian(result, value, 0);
        return result;
    }

    [DebuggerStepThrough]
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static byte[] ToLittleEndianBytes(int value)
    {
        var result = new byte[4];
        WriteInt32LittleEndian(result, value);
        return result;
    }

    /// <summary>
    /// Puts a in the top byte down to d in the bottom, so (1, 2, 3, 4) gives 0x01020304 and a above
    /// 127 gives a negative int; arguments are not masked, so each should be 0..255.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int CombineBytes(int a, int b, int c, int d)
    {
        return (int)a << 24
            | (int)b << 16
            | (int)c << 8
            | d;
    }

    /// <summary>
    /// Unsigned result 0..65535 with no sign extension: FF FE reads as 65534, not -2.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int ReadInt16BigEndian(byte[] buffer, int offset)
    {
        var u1 = (int)buffer[offset];
        var u2 = (int)buffer[offset + 1];

        return (u1 << 8) | u2;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int ReadInt16BigEndian(byte[] buffer)
    {
        return ReadInt16BigEndian(buffer, 0);
    }

    /// <summary>
    /// Three bytes, most significant first, giving 0..16777215; 01 00 00 reads as 65536.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int ReadInt24BigEndian(byte[] buffer, int offset)
    {
        var u1 = (int)buffer[offset + 0];
        var u2 = (int)buffer[offset + 1];
        var u3 = (int)buffer[offset + 2];

        unchecked
        {
            return u1 << 16 | u2 << 8 | u3;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int ReadInt24BigEndian(byte[] buffer)
    {
        return ReadInt24BigEndian(buffer, 0);
    }

    /// <summary>
    /// The first byte lands in the sign bit, so 80 00 00 01 reads as -2147483647.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int ReadInt32BigEndian(byte[] buffer, int offset)
    {
        var u1 = (int)buffer[offset + 0];
        var u2 = (int)buffer[offset + 1];
        var u3 = (int)buffer[offset + 2];
        var u4 = (int)buffer[offset + 3];

        unchecked
        {
            return u1 << 24 | u2 << 16 | u3 << 8 | u4;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int ReadInt32BigEndian(byte[] buffer)
    {
        return ReadInt32BigEndian(buffer, 0);
    }

    /// <summary>
    /// Bytes are widened to ulong so shifts of 32 or more keep their bits, then the value is
    /// reinterpreted as long; a first byte of 0x80 or above gives a negative result.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static long ReadInt64BigEndian(byte[] buffer, int offset)
    {
        var u1 = (ulong)buffer[offset + 0];
        var u2 = (ulong)buffer[offset + 1];
        var u3 = (ulong)buffer[offset + 2];
        var u4 = (ulong)buffer[offset + 3];
        var u5 = (ulong)buffer[offset + 4];
        var u6 = (ulong)buffer[offset + 5];
        var u7 = (ulong)buffer[offset + 6];
        var u8 = (ulong)buffer[offset + 7];

        var result = u1 << 56
            | u2 << 48
            | u3 << 40
            | u4 << 32
            | u5 << 24
            | u6 << 16
            | u7 << 8
            | u8;

        return (long)result;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static long ReadInt64BigEndian(byte[] buffer)
    {
        return ReadInt64BigEndian(buffer, 0);
    }

    /// <summary>
    /// 0x11223344 becomes 0x44332211; masking with the uint 0xff000000 widens to long, so the top
    /// byte shifts down without sign extension.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int ReverseBytes(int v)
    {
        unchecked
        {
            var r = ((int)(v & 0xff) << 24)
                | (int)((v & 0xff00) << 8)
                | (int)((v & 0xff0000) >> 8)
                | (int)((v & 0xff000000) >> 24);

            return r;
        }
    }

    /// <summary>
    /// buffer[offset] is the low byte: 34 12 reads as 0x1234.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int ReadInt16LittleEndian(byte[] buffer, int offset)
    {
        var u1 = (int)buffer[offset + 1];
        var u2 = (int)buffer[offset + 0];

        return (u1 << 8) | u2;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int ReadInt16LittleEndian(byte[] buffer)
    {
        return ReadInt16LittleEndian(buffer, 0);
    }

    /// <summary>
    /// 56 34 12 reads as 0x123456.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int ReadInt24LittleEndian(byte[] buffer, int offset)
    {
        int u1 = buffer[offset + 2];
        int u2 = buffer[offset + 1];
        int u3 = buffer[offset + 0];

        return u1 << 16
            | u2 << 8
            | u3;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int ReadInt24LittleEndian(byte[] buffer)
    {
        return ReadInt24LittleEndian(buffer, 0);
    }

    /// <summary>
    /// Takes an IList so the byte[] overload can pass its array directly; 04 03 02 01 reads as
    /// 0x01020304, and a last byte of 0x80 or above gives a negative int.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int ReadInt32LittleEndian(IList<byte> buffer, int offset)
    {
        int u1 = buffer[offset + 3];
        int u2 = buffer[offset + 2];
        int u3 = buffer[offset + 1];
        int u4 = buffer[offset + 0];

        return u1 << 24
            | u2 << 16
            | u3 << 8
            | u4;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int ReadInt32LittleEndian(byte[] buffer)
    {
        return ReadInt32LittleEndian(buffer, 0);
    }

    /// <summary>
    /// Mirror of ReadInt64BigEndian, with buffer[offset + 7] as the top byte.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static long ReadInt64LittleEndian(byte[] buffer, int offset)
    {
        var u1 = (ulong)buffer[offset + 7];
        var u2 = (ulong)buffer[offset + 6];
        var u3 = (ulong)buffer[offset + 5];
        var u4 = (ulong)buffer[offset + 4];
        var u5 = (ulong)buffer[offset + 3];
        var u6 = (ulong)buffer[offset + 2];
        var u7 = (ulong)buffer[offset + 1];
        var u8 = (ulong)buffer[offset + 0];

        var result = u1 << 56
            | u2 << 48
            | u3 << 40
            | u4 << 32
            | u5 << 24
            | u6 << 16
            | u7 << 8
            | u8;

        return (long)result;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static long ReadInt64LittleEndian(byte[] buffer)
    {
        return ReadInt64LittleEndian(buffer, 0);
    }

    /// <summary>
    /// Returns the byte widened to int, 0..255.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int ReadByte(byte[] buffer, int offset)
    {
        var u1 = buffer[offset];
        return u1;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int ReadByte(byte[] buffer)
    {
        return ReadByte(buffer, 0);
    }

    /// <summary>
    /// Multiplying by 0x01010101 copies a value in 0..255 into all four bytes: 0xAB becomes
    /// 0xABABABAB, negative as an int.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int ReplicateByte(int value)
    {
        return value * 0x1010101;
    }

    /// <summary>
    /// With reversed set the index is mirrored as 255 - c, so c = 0 reads entry 255 and c = 255
    /// reads entry 0.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int LookupTableEntry(bool reversed, byte c)
    {
        if (reversed)
        {
            return CodecTables.ByteTable[255 - c];
        }

        return CodecTables.ByteTable[c];
    }
}
