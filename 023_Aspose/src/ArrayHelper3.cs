/*
 * Static array helpers for element-wise equality, hex and bracketed text formatting, binary search
 * over a sorted int range, filling, prefix copying, and assertions that throw
 * InvalidOperationException at the first difference. The methods share no state, and their text
 * templates and separators come from ResourceStrings by numeric key. Only the ToHexString pair
 * checks for a null array; elsewhere a null array fails at its first Length or index access.
 */
using System;
using System.Diagnostics;
using System.Text;

[DebuggerStepThrough]
internal static class ArrayHelper3
{
    /// <summary>
    /// Arrays of different length are unequal before any element is read, and two empty arrays are
    /// equal.
    /// </summary>
    public static bool SequenceEquals(char[] first, char[] second)
    {
        if (first.Length != second.Length)
        {
            return false;
        }
        for (int i = 0; i < first.Length; i++)
        {
            if (first[i] != second[i])
            {
                return false;
            }
        }
        return true;
    }

    public static bool SequenceEquals(byte[] first, byte[] second)
    {
        if (first.Length != second.Length)
        {
            return false;
        }
        for (int i = 0; i < first.Length; i++)
        {
            if (first[i] != second[i])
            {
                return false;
            }
        }
        return true;
    }

    public static bool SequenceEquals(int[] first, int[] second)
    {
        if (first.Length != second.Length)
        {
            return false;
        }
        for (int i = 0; i < first.Length; i++)
        {
            if (first[i] != second[i])
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Uses float !=, so a NaN element never equals itself, while 0.0f and -0.0f compare equal.
    /// </summary>
    public static bool SequenceEquals(float[] first, float[] second)
    {
        if (first.Length != second.Length)
        {
            return false;
        }
        for (int i = 0; i < first.Length; i++)
        {
            if (first[i] != second[i])
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// A null array yields a resource string instead of throwing.
    /// </summary>
    public static string ToHexString(byte[] bytes)
    {
        if (bytes != null)
        {
            return ToHexString(bytes, 0, bytes.Length);
        }
        return ResourceStrings.GetString(-1405738302);
    }

    public static string ToHexString(byte[] bytes, int offset, int count)
    {
        if (bytes == null)
        {
            return ResourceStrings.GetString(-1405738302);
        }
        StringBuilder stringBuilder = new StringBuilder();
        // Appends one formatted entry per byte, starting at offset, for count bytes. A count of
        // zero or less gives an empty string, and a range past the end throws
        // IndexOutOfRangeException.
        while (count > 0)
        {
            stringBuilder.AppendFormat(ResourceStrings.GetString(-1405738295), bytes[offset]);
            offset++;
            count--;
        }
        return stringBuilder.ToString();
    }

    public static string FormatFloats(float[] values)
    {
        // The capacity of ten characters per value is only a starting size. Each float is written
        // with the current culture's formatting, and the separator goes before every value except
        // the first.
        StringBuilder stringBuilder = new StringBuilder(values.Length * 10);
        stringBuilder.Append('[');
        bool first = true;
        foreach (float value in values)
        {
            if (!first)
            {
                stringBuilder.Append(ResourceStrings.GetString(-1405736713));
            }
            else
            {
                first = false;
            }
            stringBuilder.Append(value);
        }
        stringBuilder.Append(']');
        return stringBuilder.ToString();
    }

    /// <summary>
    /// The range values[start..start+length-1] must be sorted ascending. Returns the index of a
    /// match, or the bitwise complement of the insertion point when there is none. Example: for
    /// {1,3,5} with target 4, middle 1 reads 3, so low becomes 2. Middle 2 then reads 5, so high
    /// becomes 1, and ~2 = -3 is returned.
    /// </summary>
    public static int BinarySearch(int[] values, int start, int length, int target)
    {
        int low = start;
        int high = start + length - 1;
        while (low <= high)
        {
            // The sum is shifted as a whole, since + binds tighter than >>.
            int middle = low + high >> 1;
            int current = values[middle];
            if (current == target)
            {
                return middle;
            }
            if (current < target)
            {
                low = middle + 1;
            }
            else
            {
                high = middle - 1;
            }
        }
        return ~low;
    }

    public static void Fill(byte[] buffer, byte value, int offset, int count)
    {
        for (int i = 0; i < count; i++)
        {
            buffer[i + offset] = value;
        }
    }

    /// <summary>
    /// Only the first count elements are compared and lengths are not checked, so count must not
    /// exceed either array's length.
    /// </summary>
    public static bool PrefixEquals(byte[] first, byte[] second, int count)
    {
        for (int i = 0; i < count; i++)
        {
            if (first[i] != second[i])
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Element mismatches are reported with their index and both values before lengths are checked.
    /// An array that is a prefix of the other is therefore reported as a length mismatch.
    /// </summary>
    public static void AssertCharsEqual(char[] expected, char[] actual)
    {
        int count = Math.Min(expected.Length, actual.Length);
        for (int i = 0; i < count; i++)
        {
            if (expected[i] != actual[i])
            {
                throw new InvalidOperationException(string.Format(ResourceStrings.GetString(-1405738277), i, expected[i], actual[i]));
            }
        }
        if (expected.Length != actual.Length)
        {
            throw new InvalidOperationException(string.Format(ResourceStrings.GetString(-1405738450), expected.Length, actual.Length));
        }
    }

    public static void AssertBytesEqual(byte[] expected, byte[] actual)
    {
        int count = Math.Min(expected.Length, actual.Length);
        for (int i = 0; i < count; i++)
        {
            if (expected[i] != actual[i])
            {
                throw new InvalidOperationException(string.Format(ResourceStrings.GetString(-1405738277), i, expected[i], actual[i]));
            }
        }
        if (expected.Length != actual.Length)
        {
            throw new InvalidOperationException(string.Format(ResourceStrings.GetString(-1405738450), expected.Length, actual.Length));
        }
    }

    public static void AssertShortsEqual(short[] expected, short[] actual)
    {
        int count = Math.Min(expected.Length, actual.Length);
        for (int i = 0; i < count; i++)
        {
            if (expected[i] != actual[i])
            {
                throw new InvalidOperationException(string.Format(ResourceStrings.GetString(-1405738277), i, expected[i], actual[i]));
            }
        }
        if (expected.Length != actual.Length)
        {
            throw new InvalidOperationException(string.Format(ResourceStrings.GetString(-1405738450), expected.Length, actual.Length));
        }
    }

    /// <summary>
    /// A value passes when its absolute difference is at most tolerance.
    /// </summary>
    public static void AssertFloatsWithin(float[] expected, float[] actual, float tolerance)
    {
        int count = Math.Min(expected.Length, actual.Length);
        for (int i = 0; i < count; i++)
        {
            if (Math.Abs(expected[i] - actual[i]) > tolerance)
            {
                throw new InvalidOperationException(string.Format(ResourceStrings.GetString(-1405738402), i, expected[i], actual[i], tolerance));
            }
        }
        if (expected.Length != actual.Length)
        {
            throw new InvalidOperationException(string.Format(ResourceStrings.GetString(-1405738450), expected.Length, actual.Length));
        }
    }

    public static void CheckLengthsMatch(byte[] expected, byte[] actual)
    {
        if (expected.Length != actual.Length)
        {
            throw new InvalidOperationException(string.Format(ResourceStrings.GetString(-1405738450), expected.Length, actual.Length));
        }
    }

    /// <summary>
    /// Always returns an array of exactly length bytes, truncating a longer source or zero-filling
    /// the tail. Example: a 3-byte source with length 5 gives those 3 bytes followed by two zeros.
    /// </summary>
    public static byte[] CopyPrefix(byte[] source, int length)
    {
        byte[] array = new byte[length];
        if (length > source.Length)
        {
            length = source.Length;
        }
        Array.Copy(source, array, length);
        return array;
    }

    /// <summary>
    /// Each element is unboxed with a cast to int, so an element of any other type, such as a boxed
    /// long, throws InvalidCastException.
    /// </summary>
    public static int[] ToIntArray(System.Collections.ArrayList list)
    {
        int[] array = new int[list.Count];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = (int)list[i];
        }
        return array;
    }
}
