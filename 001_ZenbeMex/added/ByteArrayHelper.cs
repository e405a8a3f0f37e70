using System;

/// <summary>
/// Byte-array copies, joins and comparisons.
/// </summary>
internal static class ByteArrayHelper
{    internal static bool IsNullOrEmpty(byte[] data)
    {
        return data == null || data.Length == 0;
    }


    /// <summary>
    /// A copy of the array, or null for null.
    /// </summary>
    internal static byte[] Clone(byte[] data)
    {
        return data == null ? null : (byte[])data.Clone();
    }

    internal static byte[] achy(byte[] data)
    {
        return Clone(data);
    }

    /// <summary>
    /// The two arrays one after the other.
    /// </summary>
    internal static byte[] acic(byte[] first, byte[] second)
    {
        byte[] result = new byte[first.Length + second.Length];
        Buffer.BlockCopy(first, 0, result, 0, first.Length);
        Buffer.BlockCopy(second, 0, result, first.Length, second.Length);
        return result;
    }

    /// <summary>
    /// The bytes from index start up to, not including, index end.
    /// </summary>
    internal static byte[] achz(byte[] data, int start, int end)
    {
        byte[] result = new byte[end - start];
        Buffer.BlockCopy(data, start, result, 0, result.Length);
        return result;
    }

    internal static void Fill(byte[] data, int value)
    {
        if (data == null)
            return;
        for (int i = 0; i < data.Length; i++)
            data[i] = (byte)value;
    }

    /// <summary>
    /// True when both are null or both hold the same bytes.
    /// </summary>
    internal static bool AreEqual(byte[] first, byte[] second)
    {
        if (first == second)
            return true;
        if (first == null || second == null || first.Length != second.Length)
            return false;
        for (int i = 0; i < first.Length; i++)
            if (first[i] != second[i])
                return false;
        return true;
    }

    /// <summary>
    /// A hash of the contents; 0 for null.
    /// </summary>
    internal static int ComputeHash(byte[] data)
    {
        if (data == null)
            return 0;
        int hash = data.Length + 1;
        foreach (byte b in data)
            hash = hash * 257 ^ b;
        return hash;
    }

    /// <summary>
    /// Throws when count items from index do not lie inside the array.
    /// </summary>
    internal static void CheckRange<T>(T[] array, int index, int count)
    {
        if (array == null)
            throw new ArgumentNullException("array");
        if (index < 0 || count < 0 || index > array.Length - count)
            throw new ArgumentOutOfRangeException("index");
    }
}
