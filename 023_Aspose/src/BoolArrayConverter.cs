/*
 * Converts between flat bool sequences, packed bytes and jagged rows of bits, keeping no state
 * between calls. PackBits can regroup bits through ReverseWithinBytes before handing them to
 * BitArray. UnpackBits expands every byte into eight bools, in an order that depends on host
 * endianness. Flatten, SplitRows and the two reverse helpers reshape bit data between those steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal static class BoolArrayConverter
{
    /// <summary>
    /// The byte count is rounded up from the packed bit count: 20 unreversed bits give 3 bytes.
    /// BitArray puts bits[0] in the low bit of byte 0 unless the bits are reversed first.
    /// </summary>
    public static byte[] PackBits(bool[] bits, bool reverseWithinBytes)
    {
        BitArray bitArray = new BitArray(reverseWithinBytes ? ReverseWithinBytes(bits) : bits);
        byte[] array = new byte[(bitArray.Length + 7) / 8];
        bitArray.CopyTo(array, 0);
        return array;
    }

    public static bool[] UnpackBits(byte[] bytes)
    {
        List<bool> list = new List<bool>(bytes.Length * 8);
        bool[] array = new bool[8];
        foreach (byte b in bytes)
        {
            array[0] = ((b & 1) != 0);
            array[1] = ((b & 2) != 0);
            array[2] = ((b & 4) != 0);
            array[3] = ((b & 8) != 0);
            array[4] = ((b & 0x10) != 0);
            array[5] = ((b & 0x20) != 0);
            array[6] = ((b & 0x40) != 0);
            array[7] = ((b & 0x80) != 0);
            // On little-endian hosts the eight flags are reversed so the 0x80 bit comes first:
            // byte 0x01 unpacks to seven false values followed by true. The scratch array is fully
            // rewritten for each byte and AddRange copies its values, so reusing it across bytes
            // is fine.
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(array);
            }
            list.AddRange(array);
        }
        return list.ToArray();
    }

    public static bool[] Flatten(bool[][] rows)
    {
        List<bool> list = new List<bool>();
        foreach (bool[] collection in rows)
        {
            list.AddRange(collection);
        }
        return list.ToArray();
    }

    public static bool[][] SplitRows(bool[] bits, int rowCount, int rowLength)
    {
        bool[][] array = new bool[rowCount][];
        // Stride is the number of bits per row, and only the first rowLength bits of each row are
        // kept. For example, 24 bits in 2 rows of length 10 give stride 12, so row 1 reads bits 12
        // to 21.
        int stride = bits.Length / rowCount;
        for (int i = 0; i < rowCount; i++)
        {
            array[i] = new bool[rowLength];
            for (int j = 0; j < rowLength; j++)
            {
                array[i][j] = bits[i * stride + j];
            }
        }
        return array;
    }

    public static bool[] ReverseBits(bool[] bits)
    {
        // Reverses the caller's array in place and returns that same instance, so the input is
        // changed as well.
        Array.Reverse(bits);
        return bits;
    }

    public static bool[][] ReverseRows(bool[][] rows)
    {
        List<bool[]> list = new List<bool[]>();
        foreach (bool[] item in rows)
        {
            list.Add(item);
        }
        list.Reverse();
        return list.ToArray();
    }

    private static bool[] ReverseWithinBytes(bool[] bits)
    {
        if (!BitConverter.IsLittleEndian)
        {
            return bits;
        }
        List<bool> list = new List<bool>(bits.Length);
        Stack<bool> stack = new Stack<bool>(8);
        int index = 0;
        while (index <= bits.Length - 8)
        {
            for (int i = 0; i < 8; i++)
            {
                stack.Push(bits[index++]);
            }
            // Enumerating the stack yields the last pushed bit first, so each group of eight is
            // added reversed: bits 0 to 7 are added as 7 down to 0.
            list.AddRange(stack);
            stack.Clear();
        }
        return list.ToArray();
    }
}
