/*
 * Reads binary data with multi-byte values in the reverse byte order from BinaryReader's
 * little-endian default. Integer reads pass the base result through BitHelpers swaps, and float
 * and char reads reverse raw byte arrays before converting them. The remaining methods are thin
 * wrappers over the base reads.
 */
using System.IO;
using System;

internal sealed class EndianAwareReader
    : BinaryReader
{
    [CLSCompliant(false)]
    public override uint ReadUInt32()
    {
        uint num0 = BitHelpers.SwapUInt32Bytes(base.ReadUInt32());
        return num0;
    }

    public override int ReadInt32()
    {
        // The cast from the unsigned read keeps the 32-bit pattern, so the swap sees the same
        // bytes that ReadUInt32 would.
        int num0 = BitHelpers.SwapInt32Bytes((int)base.ReadUInt32());
        return num0;
    }

    public override short ReadInt16()
    {
        short num0 = BitHelpers.SwapInt16Bytes(base.ReadInt16());
        return num0;
    }

    [CLSCompliant(false)]
    public override ushort ReadUInt16()
    {
        ushort num0 = BitHelpers.SwapUInt16Bytes(base.ReadUInt16());
        return num0;
    }

    public float ReadSingleEndian()
    {
        // Near the end of the stream, ReadBytes returns fewer than four bytes, and ToSingle then
        // throws.
        byte[] read = ReadByteArray(4);
        byte[] array = read;
        // Array.Reverse works in place on the array that read refers to, so the conversion sees
        // the reversed bytes.
        Array.Reverse(array);
        float num0 = BitConverter.ToSingle(read, 0);
        return num0;
    }

    public bool ReadBool()
    {
        bool num0 = base.ReadBoolean();
        return num0;
    }

    public char ReadCharEndian()
    {
        byte[] read = ReadByteArray(2);
        byte[] array = read;
        Array.Reverse(array);
        char num0 = BitConverter.ToChar(read, 0);
        return num0;
    }

    /// <param name="count">Number of characters to read.</param>
    public char[] ReadCharArray(int count)
    {
        int a0 = count;
        char[] num0 = base.ReadChars(a0);
        return num0;
    }

    public byte ReadByteValue()
    {
        byte num0 = base.ReadByte();
        return num0;
    }

    public byte[] ReadByteArray(int count)
    {
        int a0 = count;
        byte[] num0 = base.ReadBytes(a0);
        return num0;
    }

    [CLSCompliant(false)]
    public sbyte ReadSByteValue()
    {
        sbyte num0 = base.ReadSByte();
        return num0;
    }

    /// <param name="buffer">Buffer where to save the bytes.</param>
    /// <param name="index">Starting position in the buffer.</param>
    /// <param name="count">Number of bytes to read.</param>
    public int ReadBuffer(byte[] buffer, int index, int count)
    {
        byte[] a0 = buffer;
        int a1 = index;
        int a2 = count;
        int num0 = base.Read(a0, a1, a2);
        return num0;
    }

    /// <param name="count">Number of characters to read.</param>
    public char[] ReadCharsFromBytes(int count)
    {
        char[] result = new char[count];

        for (int i = 0; i < result.Length; i++)
        {
            // Each byte becomes one char by its value, bypassing the reader's text encoding that
            // ReadChars uses.
            result[i] = (char)base.ReadByte();
        }

        return result;
    }
}
