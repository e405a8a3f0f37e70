/*
 * Stores an int as a ScalarValue of kind CompactInt in as few little-endian bytes as hold it, and
 * ReadInt puts the int back together from those bytes.
 */
using System;

internal sealed class CompactInt : ScalarValue
{
    public CompactInt(bool isExplicit, bool isConstructed, byte[] contents)
        : base(ValueKind.CompactInt, isExplicit, isConstructed, contents)
    {
    }

    public CompactInt(bool isExplicit, int value)
        : base(ValueKind.CompactInt, isExplicit, false, ToBytes(value))
    {
    }

    // Little-endian bytes of the value, trimmed after the highest non-zero byte.
    private static byte[] ToBytes(int value)
    {
        byte[] all = new byte[4];
        // Starting at zero keeps at least one byte, so 0 is stored as one zero byte.
        int lastNonZero = 0;
        for (int index = 0; index < all.Length; index++)
        {
            // A negative value has a non-zero top byte, so it keeps all four bytes.
            all[index] = (byte)(value >> (index * 8));
            if (all[index] != 0)
                lastNonZero = index;
        }

        byte[] result = new byte[lastNonZero + 1];
        Array.Copy(all, result, result.Length);
        return result;
    }

    public int ReadInt()
    {
        int result = 0;
        for (int index = 0; index < contents.Length; index++)
            result |= (contents[index] & 0xFF) << (index * 8);
        return result;
    }
}
