/*
 * Static helpers for arrays: element-by-element equality for char, byte, int and float arrays, an
 * order-sensitive list hash, hex and bracketed text formatting, a binary search that encodes the
 * insertion point, fill, prefix compare, truncate and ArrayList conversion. The AssertEqual,
 * AssertNearlyEqual and ValidateLengths methods report a mismatch by throwing
 * InvalidOperationException with a message built from decoded format strings. The methods keep no
 * state, so they can be called in any order. Most read their array arguments without a null check,
 * so a null array throws NullReferenceException.
 */
using System;
using System.Diagnostics;
using System.Text;

/// <summary>
/// Additional functions and methods
/// </summary>
[DebuggerStepThrough]
internal static class ArrayHelper
{
    /// <summary>
    /// Compares source array with destination.
    /// </summary>
    /// <param name="first">Source array.</param>
    /// <param name="second">Destination arrray.</param>
    /// <returns>True if arrays are equal.</returns>
    public static bool ArrayEquals(char[] first, char[] second)
    {
        // Comparing lengths first keeps the loop index valid for second and makes arrays of
        // different length unequal at once; two empty arrays skip the loop and compare equal.
        if (first.Length != second.Length)
        {
            return false;
        }

        for (var i = 0; i < first.Length; i++)
        {
            if (first[i] != second[i])
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Compares source array with destination.
    /// </summary>
    /// <param name="first">Source array.</param>
    /// <param name="second">Destination arrray.</param>
    /// <returns>True if arrays are equal.</returns>
    public static bool ArrayEquals(byte[] first, byte[] second)
    {
        if (first.Length != second.Length)
        {
            return false;
        }

        for (var i = 0; i < first.Length; i++)
        {
            if (first[i] != second[i])
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Compares source array with destination.
    /// </summary>
    /// <param name="first">Source array.</param>
    /// <param name="second">Destination arrray.</param>
    /// <returns>True if arrays are equal.</returns>
    public static bool ArrayEquals(int[] first, int[] second)
    {
        if (first.Length != second.Length)
        {
            return false;
        }

        for (var i = 0; i < first.Length; i++)
        {
            if (first[i] != second[i])
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Compares source array with destination.
    /// </summary>
    /// <param name="first">Source array.</param>
    /// <param name="second">Destination arrray.</param>
    /// <returns>True if arrays are equal.</returns>
    public static bool ArrayEquals(float[] first, float[] second)
    {
        if (first.Length != second.Length)
        {
            return false;
        }

        for (var i = 0; i < first.Length; i++)
        {
            // Plain != is an IEEE comparison, so a NaN element never equals itself and arrays
            // holding NaN compare unequal, while 0.0 and -0.0 count as equal.
            if (first[i] != second[i])
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Hash built from each item, so lists whose items are equal in turn hash alike.
    /// </summary>
    public static int GetArrayHashCode<T>(System.Collections.Generic.IList<T> list)
    {
        // A null list hashes to 0, the same value as an empty list.
        if (list == null)
        {
            return 0;
        }

        int hash = 0;
        unchecked
        {
            foreach (T item in list)
            {
                // Multiplication binds tighter than ^, so each step multiplies the running hash by
                // 397 and then XORs in the item's hash, with null items adding 0, which makes
                // order matter. Example: items hashing to 1 then 2 give 0*397^1 = 1, then 1*397^2
                // = 399. The unchecked block lets the multiplication wrap instead of throwing.
                hash = hash * 397 ^ (item != null ? item.GetHashCode() : 0);
            }
        }
        return hash;
    }

    public static string ToHexString(byte[] data)
    {
        // A null array yields a fixed decoded string instead of throwing; otherwise the whole
        // array is formatted.
        return data == null
                 ? StringDecoder.DecodeString(312485860)
                 : ToHexStringRange(data, 0, data.Length);
    }

    public static string ToHexStringRange(byte[] data, int offset, int count)
    {
        if (data == null)
        {
            return StringDecoder.DecodeString(312485860);
        }

        var ret = new StringBuilder();
        // Formats count bytes starting at offset, one decoded format call per byte. A count of
        // zero or less gives an empty string, and offset plus count must stay within data or the
        // indexer throws.
        while (count > 0)
        {
            ret.AppendFormat(StringDecoder.DecodeString(312485883), data[offset]);

            ++offset;
            --count;
        }

        return ret.ToString();
    }

    public static string FloatsToString(float[] values)
    {
        // The capacity is only a guess of ten characters per value; the builder grows if the text
        // is longer.
        var ret = new StringBuilder(values.Length * 10);
        ret.Append('[');
        var first = true;
        foreach (var item in values)
        {
            // The separator goes before every item except the first, so an empty array prints as
            // [] and a single value prints without a separator.
            if (!first)
            {
                ret.Append(StringDecoder.DecodeString(312690111));
            }
            else
            {
                first = false;
            }

            ret.Append(item);
        }

        ret.Append(']');
        return ret.ToString();
    }

    /// <summary>
    /// Searches the sorted slice from start to start+length-1 and returns the index of a match (any
    /// one of several equal values). When value is absent, it returns the bitwise complement of the
    /// insertion point, which is always negative.
    /// </summary>
    public static int BinarySearch(int[] array, int start, int length, int value)
    {
        var low = start;
        var high = start + length - 1;
        while (low <= high)
        {
            var mid = (high + low) >> 1;
            var midVal = array[mid];
            if (midVal == value)
            {
                return mid;
            }

            if (midVal < value)
            {
                low = mid + 1;
            }
            else
            {
                high = mid - 1;
            }
        }

        // Example: {1, 3, 5} with start 0, length 3 and value 4. At mid 1 the value is 3, so low
        // becomes 2; at mid 2 the value is 5, so high becomes 1 and the loop ends, returning ~2 =
        // -3. Callers recover 2 with ~result. A length of 0 returns ~start.
        return ~low;
    }

    public static void Fill(byte[] array, byte value, int offset, int count)
    {
        // Writes count copies of value from offset onward. The array's own bounds check is the
        // only guard, so a range past the end throws after the earlier slots have been written.
        for (var i = 0; i < count; ++i)
        {
            array[i + offset] = value;
        }
    }

    public static bool EqualsPrefix(byte[] first, byte[] second, int count)
    {
        // Only the first count elements are compared, so both arrays need at least count items; a
        // count of 0 returns true.
        for (var i = 0; i < count; ++i)
        {
            if (first[i] != second[i])
            {
                return false;
            }
        }

        return true;
    }

    public static void AssertEqual(char[] expected, char[] actual)
    {
        // The shared prefix is scanned before the lengths are checked, so a differing element is
        // reported ahead of a length difference. Example: {1,2} against {1,3,4} reports index 1,
        // while {1,2} against {1,2,4} reports the lengths.
        var min = Math.Min(expected.Length, actual.Length);
        for (var i = 0; i < min; i++)
        {
            if (expected[i] != actual[i])
            {
                throw new InvalidOperationException(string.Format(StringDecoder.DecodeString(312485773), i, expected[i], actual[i]));
            }
        }

        if (expected.Length != actual.Length)
        {
            throw new InvalidOperationException(string.Format(StringDecoder.DecodeString(312485696), expected.Length, actual.Length));
        }
    }

    public static void AssertEqual(byte[] expected, byte[] actual)
    {
        var min = Math.Min(expected.Length, actual.Length);
        for (var i = 0; i < min; i++)
        {
            if (expected[i] != actual[i])
            {
                throw new InvalidOperationException(string.Format(StringDecoder.DecodeString(312485773), i, expected[i], actual[i]));
            }
        }

        if (expected.Length != actual.Length)
        {
            throw new InvalidOperationException(string.Format(StringDecoder.DecodeString(312485696), expected.Length, actual.Length));
        }
    }

    public static void AssertEqual(short[] expected, short[] actual)
    {
        var min = Math.Min(expected.Length, actual.Length);
        for (var i = 0; i < min; i++)
        {
            if (expected[i] != actual[i])
            {
                throw new InvalidOperationException(string.Format(StringDecoder.DecodeString(312485773), i, expected[i], actual[i]));
            }
        }

        if (expected.Length != actual.Length)
        {
            throw new InvalidOperationException(string.Format(StringDecoder.DecodeString(312485696), expected.Length, actual.Length));
        }
    }

    public static void AssertNearlyEqual(float[] expected, float[] actual, float tolerance)
    {
        var min = Math.Min(expected.Length, actual.Length);
        for (var i = 0; i < min; i++)
        {
            // A difference equal to tolerance passes; only a strictly larger one throws, and the
            // message also carries the tolerance.
            if (Math.Abs(expected[i] - actual[i]) > tolerance)
            {
                throw new InvalidOperationException(string.Format(
                                                                     StringDecoder.DecodeString(312485744),
                                                                     i,
                                                                     expected[i],
                                                                     actual[i],
                                                                     tolerance));
            }
        }

        if (expected.Length != actual.Length)
        {
            throw new InvalidOperationException(string.Format(StringDecoder.DecodeString(312485696), expected.Length, actual.Length));
        }
    }

    public static void ValidateLengths(byte[] first, byte[] second)
    {
        // Only the lengths are checked; the contents are not compared.
        if (first.Length != second.Length)
        {
            throw new InvalidOperationException(string.Format(StringDecoder.DecodeString(312485696), first.Length, second.Length));
        }
    }

    public static byte[] Truncate(byte[] data, int length)
    {
        // The result always has the requested length. A shorter source is copied in full and the
        // rest stays zero, e.g. 3 bytes truncated to 5 give the 3 bytes followed by 2 zeros.
        var ret = new byte[length];
        if (length > data.Length)
        {
            length = data.Length;
        }

        Array.Copy(data, ret, length);
        return ret;
    }

    public static int[] ToIntArray(System.Collections.ArrayList list)
    {
        var ret = new int[list.Count];
        for (var i = 0; i < ret.Length; i++)
        {
            // The unboxing cast needs each element to be a boxed int; any other type, even a boxed
            // long, throws InvalidCastException.
            ret[i] = (int)list[i];
        }

        return ret;
    }
}
