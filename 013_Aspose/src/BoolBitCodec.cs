/*
 * Converts between bool arrays and packed bytes, and reshapes bool arrays between flat and row
 * form; the methods share no state. With reverse true, PackBits makes the first bool of each group
 * of 8 a byte's top bit. UnpackBits on a little-endian host emits each byte's top bit first, so on
 * such a host the two round-trip when reverse is true.
 */
using System;
using System.Collections;
using System.Collections.Generic;

[MarkerAttribute2]
internal static class BoolBitCodec
{
    /// <summary>
    /// The byte count is rounded up from the packed bit count: 20 unreversed bits give 3 bytes.
    /// BitArray puts the first bool in the lowest bit. With reverse on a little-endian host, it
    /// goes in the highest bit instead.
    /// </summary>
    [MarkerAttribute2]public static byte[] PackBits(bool[] bits, bool reverse)
    {
        BitArray bitArray = new BitArray(reverse ? BoolBitCodec.ReverseWithinBytes(bits) : bits);
        byte[] array = new byte[(bitArray.Length + 7) / 8];
        bitArray.CopyTo(array, 0);
        return array;
    }

    /// <summary>
    /// Each byte yields exactly 8 bools, so padding bits added by PackBits come back as extra false
    /// values. AddRange copies the reused scratch array's values before the next byte overwrites
    /// them.
    /// </summary>
    [MarkerAttribute2]
    public static bool[] UnpackBits(byte[] bytes)
    {
        bool[] flagArray1 = new bool[8];
        List<bool> boolList = new List<bool>(bytes.Length * 8);
        bool[] flagArray2 = flagArray1;
        foreach (byte num in bytes)
        {
            flagArray2[0] = ((uint) num & 1U) > 0U;
            flagArray2[1] = ((uint) num & 2U) > 0U;
            flagArray2[2] = ((uint) num & 4U) > 0U;
            flagArray2[3] = ((uint) num & 8U) > 0U;
            flagArray2[4] = ((uint) num & 16) > 0U;
            flagArray2[5] = ((uint) num & 32) > 0U;
            flagArray2[6] = ((uint) num & 64) > 0U;
            flagArray2[7] = (num & 128) > (byte) 0;
            // Only little-endian hosts flip the order: there byte 0x01 yields seven false then
            // true, while big-endian hosts keep the lowest bit first.
            if (BitConverter.IsLittleEndian)
                Array.Reverse(flagArray2);
            boolList.AddRange((IEnumerable<bool>) flagArray2);
        }
        return boolList.ToArray();
    }

    [MarkerAttribute2]
    public static bool[] Flatten(bool[][] rows)
    {
        List<bool> boolList = new List<bool>();
        foreach (bool[] collection in rows)
            boolList.AddRange((IEnumerable<bool>) collection);
        return boolList.ToArray();
    }

    /// <summary>
    /// Rows are read at a stride of bits.Length / rows, taking the first columns entries of each:
    /// 12 bits with 3 rows and 3 columns read indices 0-2, 4-6 and 8-10. rows must be nonzero.
    /// </summary>
    [MarkerAttribute2]
    public static bool[][] ToJagged(bool[] bits, int rows, int columns)
    {
        bool[][] flagArrayArray = new bool[rows][];
        int length = bits.Length / rows;
        for (int index1 = 0; index1 < rows; ++index1)
        {
            flagArrayArray[index1] = new bool[columns];
            for (int index2 = 0; index2 < columns; ++index2)
                flagArrayArray[index1][index2] = bits[index1 * length + index2];
        }
        return flagArrayArray;
    }

    /// <summary>
    /// Reverses the caller's array in place and returns that same array.
    /// </summary>
    [MarkerAttribute2]
    public static bool[] ReverseBits(bool[] bits)
    {
        Array.Reverse(bits);
        return bits;
    }

    /// <summary>
    /// Only the outer order is new; the row arrays are shared with the input.
    /// </summary>
    [MarkerAttribute2]
    public static bool[][] ReverseRows(bool[][] rows)
    {
        List<bool[]> boolArrayList = new List<bool[]>();
        foreach (bool[] flagArray in rows)
            boolArrayList.Add(flagArray);
        boolArrayList.Reverse();
        return boolArrayList.ToArray();
    }

    /// <summary>
    /// Enumerating a stack of 8 pushed bools yields them last-in-first-out, which reverses each
    /// group. Only whole groups are copied, so 20 bits give 16 and the last 4 are left out.
    /// </summary>
    [MarkerAttribute2]
    private static bool[] ReverseWithinBytes(bool[] bits)
    {
        if (BitConverter.IsLittleEndian)
        {
            List<bool> boolList = new List<bool>(bits.Length);
            Stack<bool> boolStack = new Stack<bool>(8);
            int index1 = 0;
            while (index1 <= bits.Length - 8)
            {
                for (int index2 = 0; index2 < 8; ++index2)
                    boolStack.Push(bits[index1++]);
                boolList.AddRange((IEnumerable<bool>) boolStack);
                boolStack.Clear();
            }
            return boolList.ToArray();
        }
        return bits;
    }
}
