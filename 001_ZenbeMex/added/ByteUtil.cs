using System;
using System.Collections.Generic;

// Array helpers the crypto and record code calls: copies, slices, joins, fills, comparisons and hash codes.
internal static class ByteUtil
{
    internal static readonly byte[] EmptyBytes = new byte[0];

    internal static readonly int[] EmptyInts = new int[0];

    internal static bool IsNullOrEmpty<T>(T[] data)
    {
        return data == null || data.Length == 0;
    }

    internal static bool AreEqual<T>(T[] a, T[] b)
    {
        if (a == b)
            return true;
        if (a == null || b == null || a.Length != b.Length)
            return false;
        EqualityComparer<T> comparer = EqualityComparer<T>.Default;
        for (int i = 0; i < a.Length; i++)
        {
            if (!comparer.Equals(a[i], b[i]))
                return false;
        }
        return true;
    }

    internal static bool Matches(byte[] a, byte[] b)
    {
        return ByteArrayHelper.AreEqual(a, b);
    }

    internal static bool ConstantTimeEquals(byte[] a, byte[] b)
    {
        if (a == null || b == null || a.Length != b.Length)
            return false;
        int diff = 0;
        for (int i = 0; i < a.Length; i++)
            diff |= a[i] ^ b[i];
        return diff == 0;
    }

    internal static T[] Clone<T>(T[] data)
    {
        return data == null ? null : (T[])data.Clone();
    }

    internal static byte[] CloneBytes(byte[] data)
    {
        return ByteArrayHelper.Clone(data);
    }

    internal static T[] Copy<T>(T[] data)
    {
        return Clone(data);
    }

    internal static T[] Copy<T>(T[] data, int offset, int length)
    {
        T[] result = new T[length];
        Array.Copy(data, offset, result, 0, length);
        return result;
    }

    internal static T[] CopyRange<T>(T[] data, int from, int to)
    {
        return Copy(data, from, to - from);
    }

    internal static T[] Slice<T>(T[] data, int from, int to)
    {
        return Copy(data, from, to - from);
    }

    internal static byte[] Concat(params byte[][] parts)
    {
        int length = 0;
        foreach (byte[] part in parts)
        {
            if (part != null)
                length += part.Length;
        }
        byte[] result = new byte[length];
        int pos = 0;
        foreach (byte[] part in parts)
        {
            if (part == null)
                continue;
            Array.Copy(part, 0, result, pos, part.Length);
            pos += part.Length;
        }
        return result;
    }

    internal static byte[] ConcatAll(params byte[][] parts)
    {
        return Concat(parts);
    }

    internal static byte[] Combine(params byte[][] parts)
    {
        return Concat(parts);
    }

    internal static byte[] Join(params byte[][] parts)
    {
        return Concat(parts);
    }

    internal static T[] Append<T>(T[] data, T value)
    {
        if (data == null)
            return new T[] { value };
        T[] result = new T[data.Length + 1];
        Array.Copy(data, 0, result, 0, data.Length);
        result[data.Length] = value;
        return result;
    }

    internal static byte[] Prepend(byte[] data, byte value)
    {
        if (data == null)
            return new byte[] { value };
        byte[] result = new byte[data.Length + 1];
        Array.Copy(data, 0, result, 1, data.Length);
        result[0] = value;
        return result;
    }

    internal static bool Contains<T>(T[] data, T value)
    {
        return data != null && Array.IndexOf(data, value) >= 0;
    }

    internal static void Fill(byte[] data, byte value)
    {
        FillRange(data, 0, data.Length, value);
    }

    internal static void Fill(int[] data, int value)
    {
        for (int i = 0; i < data.Length; i++)
            data[i] = value;
    }

    internal static void Fill(uint[] data, uint value)
    {
        for (int i = 0; i < data.Length; i++)
            data[i] = value;
    }

    internal static void Fill(ulong[] data, ulong value)
    {
        for (int i = 0; i < data.Length; i++)
            data[i] = value;
    }

    internal static void Fill(short[] data, short value)
    {
        for (int i = 0; i < data.Length; i++)
            data[i] = value;
    }

    internal static void Fill(char[] data, char value)
    {
        for (int i = 0; i < data.Length; i++)
            data[i] = value;
    }

    internal static void FillRange(byte[] data, int from, int to, byte value)
    {
        for (int i = from; i < to; i++)
            data[i] = value;
    }

    internal static byte HighByte(int value)
    {
        return (byte)(value >> 8);
    }

    internal static byte LowByte(int value)
    {
        return (byte)value;
    }

    internal static int ComputeHash<T>(T[] data)
    {
        return data == null ? 0 : ComputeHash(data, 0, data.Length);
    }

    internal static int ComputeHash<T>(T[] data, int offset, int length)
    {
        if (data == null)
            return 0;
        int hash = length + 1;
        EqualityComparer<T> comparer = EqualityComparer<T>.Default;
        for (int i = offset + length - 1; i >= offset; i--)
        {
            hash *= 257;
            hash ^= comparer.GetHashCode(data[i]);
        }
        return hash;
    }

    internal static int ComputeHashCode(byte[] data)
    {
        return ComputeHash(data);
    }

    internal static int GetHash(byte[] data)
    {
        return ComputeHash(data);
    }

    internal static int HashOf(byte[] data)
    {
        return ComputeHash(data);
    }

    internal static int Hash<T>(T[] data, int offset, int length)
    {
        return ComputeHash(data, offset, length);
    }

    internal static int GetHashCode<T>(T[] data, int offset, int length)
    {
        return ComputeHash(data, offset, length);
    }
}
