/*
 * Static array helpers: element-by-element equality checks and assertions, binary and linear
 * searches, copying and filling bytes, finding byte patterns, joining arrays, and text output such
 * as hex strings and a dump of 16 bytes per line. The class holds no state beyond three read-only
 * empty arrays, so its methods can be called in any order. Format strings and fixed texts come
 * from StringTable2. ToHexDump builds each line from ToHexString and ToAsciiString. The shorter
 * IndexOfSequence and string BinarySearch overloads forward to the full versions with default
 * bounds.
 */
using System.Diagnostics;

/// <summary>
/// The debugger steps over these helpers instead of into them.
/// </summary>
[DebuggerStepThrough]
internal static class ArrayUtil2
{
    /// <summary>
    /// Shared zero-length arrays: with no elements there is nothing to change, so one instance can
    /// be handed to every caller.
    /// </summary>
    public static readonly byte[] EmptyBytes = new byte[0];
    public static readonly string[] EmptyStrings = new string[0];
    public static readonly object[] EmptyObjects = new object[0];

    /// <summary>
    /// The reference check comes first, so the same array, or two nulls, returns true without a
    /// loop. Then come the null test and the length test, then element by element until the first
    /// difference. The primitive overloads below check in the same order.
    /// </summary>
    public static bool ArraysEqual(char[] first, char[] second)
    {
        if (first == second)
            return true;

        if (first == null || second == null)
            return false;

        if (first.Length != second.Length)
            return false;

        for (int i = 0; i < first.Length; ++i)
        {
            if (first[i] != second[i])
                return false;
        }

        return true;
    }
    public static bool ArraysEqual(byte[] first, byte[] second)
    {
        if (first == second)
            return true;

        if (first == null || second == null)
            return false;

        if (first.Length != second.Length)
            return false;

        for (int i = 0; i < first.Length; ++i)
        {
            if (first[i] != second[i])
                return false;
        }

        return true;
    }
    public static bool ArraysEqual(short[] first, short[] second)
    {
        if (first == second)
            return true;

        if (first == null || second == null)
            return false;

        if (first.Length != second.Length)
            return false;

        for (int i = 0; i < first.Length; ++i)
        {
            if (first[i] != second[i])
                return false;
        }

        return true;
    }
    public static bool ArraysEqual(int[] first, int[] second)
    {
        if (first == second)
            return true;

        if (first == null || second == null)
            return false;

        if (first.Length != second.Length)
            return false;

        for (int i = 0; i < first.Length; ++i)
        {
            if (first[i] != second[i])
                return false;
        }

        return true;
    }
    public static bool ArraysEqual(long[] first, long[] second)
    {
        if (first == second)
            return true;

        if (first == null || second == null)
            return false;

        if (first.Length != second.Length)
            return false;

        for (int i = 0; i < first.Length; ++i)
        {
            if (first[i] != second[i])
                return false;
        }

        return true;
    }
    /// <summary>
    /// Uses ==, so two distinct arrays that hold NaN at the same index compare unequal, while 0.0f
    /// and -0.0f compare equal.
    /// </summary>
    public static bool ArraysEqual(float[] first, float[] second)
    {
        if (first == second)
            return true;

        if (first == null || second == null)
            return false;

        if (first.Length != second.Length)
            return false;

        for (int i = 0; i < first.Length; ++i)
        {
            if (first[i] != second[i])
                return false;
        }

        return true;
    }
    public static bool ArraysEqual(double[] first, double[] second)
    {
        if (first == second)
            return true;

        if (first == null || second == null)
            return false;

        if (first.Length != second.Length)
            return false;

        for (int i = 0; i < first.Length; ++i)
        {
            if (first[i] != second[i])
                return false;
        }

        return true;
    }
    public static bool ArraysEqual(object[] first, object[] second)
    {
        if (first == second)
            return true;

        if (first == null || second == null)
            return false;

        if (first.Length != second.Length)
            return false;

        for (int i = 0; i < first.Length; ++i)
        {
            // Here != on object compares references, not Equals, so two distinct but equal strings
            // or boxed numbers make the arrays unequal. The generic overload below uses
            // Object.Equals instead.
            if (first[i] != second[i])
                return false;
        }

        return true;
    }
    public static bool ArraysEqual<T>(T[] first, T[] second)
    {
        if (first == second)
            return true;

        if (first == null || second == null)
            return false;

        if (first.Length != second.Length)
            return false;

        for (int i = 0; i < first.Length; ++i)
        {
            // Object.Equals handles null elements: two nulls are equal, one null is not, and
            // otherwise the first element's Equals decides.
            if (!System.Object.Equals(first[i], second[i]))
                return false;
        }

        return true;
    }

    /// <summary>
    /// A null array returns a fixed string from the table instead of throwing.
    /// </summary>
    public static string ToHexString(byte[] data)
    {
        if (data != null)
        {
            return ToHexString(data, 0, data.Length);
        }

        return StringTable2.Lookup(-2076846405);
    }

    public static string ToHexString(byte[] data, int offset, int count)
    {
        if (data == null)
            return StringTable2.Lookup(-2076846405);

        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        // Writes one formatted entry per byte, starting at offset, count times. There is no length
        // check, so offset + count must not exceed data.Length.
        while (count > 0)
        {
            builder.AppendFormat(StringTable2.Lookup(-2076846416), data[offset]);
            offset++;
            count--;
        }

        return builder.ToString();
    }

    public static string ToFormattedString(int[] data, int offset, int count)
    {
        if (data == null)
            return StringTable2.Lookup(-2076846405);

        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        // Stops at the end of the array or after count items, whichever comes first, so a count
        // that is too large is clipped rather than thrown on.
        for (int index = offset; index < data.Length && count > 0; index++, count--)
        {
            builder.AppendFormat(StringTable2.Lookup(-2076846430), data[index]);
        }

        return builder.ToString();
    }

    public static string ToDelimitedString(float[] values)
    {
        // The capacity assumes about ten characters per value and the builder grows past it if
        // needed. The output is bracketed, with the table separator placed only between values,
        // never before the first.
        System.Text.StringBuilder builder = new System.Text.StringBuilder(values.Length * 10);
        builder.Append('[');
        bool isFirst = true;
        foreach (float value in values)
        {
            if (!isFirst)
                builder.Append(StringTable2.Lookup(-2076844183));
            else
                isFirst = false;

            builder.Append(value);
        }

        builder.Append(']');

        return builder.ToString();
    }

    /// <summary>
    /// Binary search over the sorted slice [start, start+length). On a miss it returns the bitwise
    /// complement of the insertion point, which is always negative. For example, searching for 5 in
    /// {1,3,7,9} ends with low=2 and returns ~2 = -3; applying ~ to the result gives 2 again. With
    /// duplicates, any matching index may be returned. The other primitive overloads below behave
    /// the same way.
    /// </summary>
    public static int BinarySearch(int[] array, int start, int length, int value)
    {
        int low = start;
        int high = start + length - 1;
        while (low <= high)
        {
            int middle = (low + high) >> 1;
            int current = array[middle];
            if (current == value)
                return middle;

            if (current < value)
                low = middle + 1;
            else
                high = middle - 1;
        }

        return ~low;
    }

    /// <summary>
    /// Unlike BinarySearch, this narrows to the first index whose element is &gt;= value, so with
    /// duplicates it returns the leftmost match. For example, searching for 4 in {2,4,4,4,8} goes
    /// high 5→2→1, then low 0→1, and returns 1.
    /// </summary>
    public static int LowerBound(int[] array, int start, int length, int value)
    {
        int low = start;
        int high = start + length;
        while (low < high)
        {
            int middle = (low + high) >> 1;
            if (array[middle] >= value)
            {
                high = middle;
            }
            else
            {
                low = middle + 1;
            }
        }
        // When value is greater than every element, low ends at start+length. The range-end test
        // stops a read past the searched range, including past the end of the array.
        if (low >= start + length || array[low] != value)
        {
            return ~low;
        }
        return low;
    }

    public static int BinarySearch(short[] array, int start, int length, short value)
    {
        int low = start;
        int high = start + length - 1;
        while (low <= high)
        {
            int middle = (low + high) >> 1;
            short current = array[middle];
            if (current == value)
            {
                return middle;
            }
            if (current < value)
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

    public static int BinarySearch(long[] array, int start, int length, long value)
    {
        int low = start;
        int high = start + length - 1;
        while (low <= high)
        {
            int middle = (low + high) >> 1;
            long current = array[middle];
            if (current == value)
            {
                return middle;
            }
            if (current < value)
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

    public static int BinarySearch(byte[] array, int start, int length, byte value)
    {
        int low = start;
        int high = start + length - 1;
        while (low <= high)
        {
            int middle = (low + high) >> 1;
            byte current = array[middle];
            if (current == value)
            {
                return middle;
            }
            if (current < value)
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

    public static int BinarySearch(float[] array, int start, int length, float value)
    {
        int low = start;
        int high = start + length - 1;
        while (low <= high)
        {
            int middle = (low + high) >> 1;
            float current = array[middle];
            if (current == value)
            {
                return middle;
            }
            if (current < value)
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

    public static int BinarySearch(double[] array, int start, int length, double value)
    {
        int low = start;
        int high = start + length - 1;
        while (low <= high)
        {
            int middle = (low + high) >> 1;
            double current = array[middle];
            if (current == value)
            {
                return middle;
            }
            if (current < value)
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

    public static int BinarySearch(char[] array, int start, int length, char value)
    {
        int low = start;
        int high = start + length - 1;
        while (low <= high)
        {
            int middle = (low + high) >> 1;
            char current = array[middle];
            if (current == value)
            {
                return middle;
            }
            if (current < value)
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

    /// <summary>
    /// Searches the whole array. A null array throws at array.Length.
    /// </summary>
    public static int BinarySearch(string[] array, string value)
    {
        return ArrayUtil2.BinarySearch(array, 0, array.Length, value);
    }
    public static int BinarySearch(string[] array, int start, int length, string value)
    {
        int low = start;
        int high = start + length - 1;
        while (low <= high)
        {
            int middle = (low + high) / 2;
            // The sign of StringHelper.IsValid's result steers the search: negative moves right,
            // positive moves left, zero is a hit. The array must therefore be sorted by that same
            // ordering.
            int comparison = StringHelper.IsValid(array[middle], value);
            if (comparison == 0)
                return middle;

            if (comparison < 0)
                low = middle + 1;
            else
                high = middle - 1;
        }

        return ~low;
    }
    /// <summary>
    /// No bounds check: it writes array[offset] through array[offset+count-1]. A range past the end
    /// throws partway through, after some bytes have already been written.
    /// </summary>
    public static void Fill(byte[] array, byte value, int offset, int count)
    {
        for (int i = 0; i < count; i++)
            array[i + offset] = value;
    }

    /// <summary>
    /// Copies as many bytes as fit in both arrays and returns that number instead of throwing. For
    /// example, source length 10, sourceOffset 8, count 5, destination length 4 and
    /// destinationOffset 1 give n = min(5, 2, 3) = 2. An offset outside its array, or a count below
    /// 1, copies nothing and returns 0.
    /// </summary>
    public static int CopyBytes(byte[] source, int sourceOffset, int count, byte[] destination, int destinationOffset)
    {
        if (count < 1) return 0;
        if (sourceOffset < 0 || sourceOffset >= source.Length) return 0;
        if (destinationOffset < 0 || destinationOffset >= destination.Length) return 0;

        int n = System.Math.Min(count, source.Length - sourceOffset);
        n = System.Math.Min(n, destination.Length - destinationOffset);

        for (int i = 0; i < n; i++)
        {
            destination[destinationOffset + i] = source[sourceOffset + i];
        }
        return n;
    }
    /// <summary>
    /// Compares only the first count elements. Returns false if either array is shorter than count;
    /// a count of 0 or less returns true.
    /// </summary>
    public static bool PrefixEquals(byte[] first, byte[] second, int count)
    {
        if (first.Length < count || second.Length < count)
            return false;

        for (int i = 0; i < count; i++)
        {
            if (first[i] != second[i])
                return false;
        }

        return true;
    }
    /// <summary>
    /// Compares the shared prefix first, so an element mismatch is reported before a length
    /// difference. The message carries the index, the expected value and the actual value. The
    /// other Assert overloads keep this order.
    /// </summary>
    public static void AssertArraysEqual(char[] expected, char[] actual)
    {
        int a = System.Math.Min(expected.Length, actual.Length);
        for (int i = 0; i < a; i++)
        {
            if (expected[i] != actual[i])
                throw new System.InvalidOperationException(System.String.Format(StringTable2.Lookup(-2076846372), i, expected[i], actual[i]));
        }

        if (expected.Length != actual.Length)
            throw new System.InvalidOperationException(System.String.Format(StringTable2.Lookup(-2076849911), expected.Length, actual.Length));
    }
    public static void AssertArraysEqual(byte[] expected, byte[] actual)
    {
        int a = System.Math.Min(expected.Length, actual.Length);
        for (int i = 0; i < a; i++)
        {
            if (expected[i] != actual[i])
                throw new System.InvalidOperationException(System.String.Format(StringTable2.Lookup(-2076846372), i, expected[i], actual[i]));
        }

        if (expected.Length != actual.Length)
            throw new System.InvalidOperationException(System.String.Format(StringTable2.Lookup(-2076849911), expected.Length, actual.Length));
    }

    public static void AssertArraysEqual(short[] expected, short[] actual)
    {
        int a = System.Math.Min(expected.Length, actual.Length);
        for (int i = 0; i < a; i++)
        {
            if (expected[i] != actual[i])
                throw new System.InvalidOperationException(System.String.Format(StringTable2.Lookup(-2076846372),
                    i, expected[i], actual[i]));
        }

        if (expected.Length != actual.Length)
            throw new System.InvalidOperationException(System.String.Format(StringTable2.Lookup(-2076849911), expected.Length, actual.Length));
    }

    public static void AssertArraysEqual(int[] expected, int[] actual)
    {
        int a = System.Math.Min(expected.Length, actual.Length);
        for (int i = 0; i < a; i++)
        {
            if (expected[i] != actual[i])
                throw new System.InvalidOperationException(System.String.Format(StringTable2.Lookup(-2076846372),
                    i, expected[i], actual[i]));
        }

        if (expected.Length != actual.Length)
            throw new System.InvalidOperationException(System.String.Format(StringTable2.Lookup(-2076849911), expected.Length, actual.Length));
    }

    /// <summary>
    /// Elements pass when their absolute difference is at most delta. For example, 1.00 against
    /// 1.05 passes with delta 0.1 and throws with delta 0.01.
    /// </summary>
    public static void AssertArraysApproxEqual(float[] expected, float[] actual, float delta)
    {
        int a = System.Math.Min(expected.Length, actual.Length);
        for (int i = 0; i < a; i++)
        {
            if (System.Math.Abs(expected[i] - actual[i]) > delta)
                throw new System.InvalidOperationException(System.String.Format(StringTable2.Lookup(-2076849831),
                    i, expected[i], actual[i], delta));
        }

        if (expected.Length != actual.Length)
            throw new System.InvalidOperationException(System.String.Format(StringTable2.Lookup(-2076849911), expected.Length, actual.Length));
    }

    /// <summary>
    /// Checks lengths only; contents are not compared.
    /// </summary>
    public static void AssertSameLength(byte[] expected, byte[] actual)
    {
        if (expected.Length != actual.Length)
            throw new System.InvalidOperationException(System.String.Format(StringTable2.Lookup(-2076849911), expected.Length, actual.Length));
    }

    /// <summary>
    /// The result always has the requested length. When data is shorter, the tail stays zero:
    /// length 8 taken from a 5-byte array copies 5 bytes and leaves 3 zeros.
    /// </summary>
    public static byte[] CopyPrefix(byte[] data, int length)
    {
        byte[] res = new byte[length];
        if (length > data.Length) { length = data.Length; }
        System.Array.Copy(data, res, length);
        return res;
    }
    public static bool HasElements(byte[] data)
    {
        return data != null && data.Length != 0;
    }
    public static bool HasElements(string[] data)
    {
        return data != null && data.Length != 0;
    }

    /// <summary>
    /// Null or empty input gives an empty string; otherwise the values are joined with no
    /// separator.
    /// </summary>
    public static string ConcatStrings(string[] values)
    {
        if (!ArrayUtil2.HasElements(values))
            return string.Empty;

        return string.Concat(values);
    }

    public static bool ContainsString(string[] values, string value)
    {
        // A null search value matches only a null entry. A non-null value is compared ordinally,
        // and its Equals returns false for null entries.
        if (value == null)
        {
            foreach (string item in values)
            {
                if (item == null)
                    return true;
            }
        }
        else
        {
            foreach (string item in values)
            {
                if (value.Equals(item, System.StringComparison.Ordinal))
                {
                    return true;
                }
            }
        }

        return false;
    }

    public static bool Contains(byte[] values, byte value)
    {
        foreach (byte item in values)
        {
            if (value == item)
            {
                return true;
            }
        }
        return false;
    }

    public static bool Contains(int[] values, int value)
    {
        foreach (int item in values)
        {
            if (value == item)
            {
                return true;
            }
        }
        return false;
    }

    public static bool Contains(char[] values, char value)
    {
        foreach (char item in values)
        {
            if (value == item)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Finds the first byte in data equal to pattern[0], then checks whether the rest of pattern
    /// follows it. Only that first position is tried, and its outcome is the result.
    /// </summary>
    public static bool StartsWithPattern(byte[] data, byte[] pattern)
    {
        if (data == null || pattern == null) return false;
        byte first = pattern[0];
        int length = data.Length;
        int patternLength = pattern.Length;
        if (patternLength > length)
            return false;

        for (int i = 0; i < length; i++)
        {
            if (data[i] == first)
            {
                int position = i + 1;
                // end is i + patternLength, one past the last index the pattern would cover. If
                // end passes the data length, the pattern cannot fit: data length 6, pattern
                // length 4 and a first byte at index 4 give end 8 > 6, so the result is false.
                int end = position + patternLength - 1;
                if (end > length) return false;
                int patternIndex = 1;
                while (position < end)
                {
                    if (data[position] != pattern[patternIndex])
                    {
                        return false;
                    }
                    position++;
                    patternIndex++;
                }

                return true;
            }
        }

        return false;
    }

    public static int IndexOfSequence(byte[] data, byte[] pattern)
    {
        return ArrayUtil2.IndexOfSequence(data, pattern, 0);
    }
    public static int IndexOfSequence(byte[] data, byte[] pattern, int start)
    {
        return ArrayUtil2.IndexOfSequence(data, pattern, start, data.Length);
    }
    /// <summary>
    /// Start positions run up to min(data.Length - pattern.Length + 1, end), so end limits where a
    /// match may begin, not where it finishes. For example, data length 10, pattern length 3 and
    /// end 20 give a limit of 8, so the last start tried is 7. A pattern longer than data makes the
    /// limit 0 or less and returns -1.
    /// </summary>
    public static int IndexOfSequence(byte[] data, byte[] pattern, int start, int end)
    {
        int limit = System.Math.Min(data.Length - pattern.Length + 1, end);
        for (int i = start; i < limit; i++)
        {
            if (data[i] == pattern[0])
            {
                bool foundAll = true;

                for (int j = 1; j < pattern.Length; j++)
                {
                    if (data[i + j] != pattern[j])
                    {
                        foundAll = false;
                        break;
                    }
                }

                if (foundAll)
                    return i;
            }
        }

        return -1;
    }
    /// <summary>
    /// Turns each byte into one char: bytes below 32 become '.', bytes 32 to 127 keep their own
    /// code, and bytes above 127 are shifted up by 912. For example, 128 becomes char 1040 and 200
    /// becomes char 1112.
    /// </summary>
    public static string ToAsciiString(byte[] data, int offset, int count)
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        while (count > 0)
        {
            char character = (char)data[offset];
            uint code = data[offset];
            if (code <= 159 && (code >> 5) == 0)
            {
                character = '.';
            }
            else if (character > 127)
            {
                character = (char)(data[offset] + (1040 - 128));
            }

            builder.Append(character);
            offset++;
            count--;
        }

        return builder.ToString();
    }
    /// <summary>
    /// Writes lines of up to 16 bytes from offset to end, each as hex, the table separator, the
    /// char form, then '\n'. The last line is shorter: offset 0 with end 40 gives lines of 16, 16
    /// and 8 bytes.
    /// </summary>
    public static string ToHexDump(byte[] data, int offset, int end)
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        int lineLength = 16;
        for (int i = offset; i < end; i += 16)
        {
            if (i + lineLength > end)
                lineLength = end - i;

            builder.Append(ArrayUtil2.ToHexString(data, i, lineLength)).Append(StringTable2.Lookup(-2076849781))
                .Append(ArrayUtil2.ToAsciiString(data, i, lineLength))
                .Append('\n');
        }

        return builder.ToString();
    }

    public static bool Contains2(char[] values, char value)
    {
        foreach (char item in values)
        {
            if (value == item)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Guid.ToByteArray stores its first three fields (4, 2 and 2 bytes) low byte first. Reversing
    /// each field puts it most significant byte first, matching the order of the Guid's hex text.
    /// The last 8 bytes are already in that order.
    /// </summary>
    public static byte[] GuidToBytes(System.Guid guid)
    {
        byte[] bytes = guid.ToByteArray();
        System.Array.Reverse(bytes, 0, 4);
        System.Array.Reverse(bytes, 4, 2);
        System.Array.Reverse(bytes, 6, 2);
        return bytes;
    }
    /// <summary>
    /// Writes the low byte first. The sign-extending shift on negative values does no harm, because
    /// only 4 bytes are taken: -2 gives FE FF FF FF.
    /// </summary>
    public static void WriteInt32LE(int value, byte[] buffer, int offset)
    {
        for (int i = 0; i < 4; i++)
        {
            buffer[offset + i] = (byte)value;
            value >>= 8;
        }
    }

    /// <summary>
    /// Linear search using StringHelper.EqualsOrdinal. Returns the first matching index, or -1 if
    /// there is none.
    /// </summary>
    public static int IndexOf(string[] values, string value)
    {
        for (int i = 0; i < values.Length; ++i)
        {
            if (StringHelper.EqualsOrdinal(values[i], value))
                return i;
        }

        return -1;
    }

    /// <summary>
    /// If one side is null, the other array itself is returned, not a copy. Otherwise both are
    /// copied into the caller's target, which must be exactly their combined length; any other
    /// length returns null.
    /// </summary>
    public static T[] Concat<T>(T[] first, T[] second, T[] target)
    {
        if (first == null)
            return second;

        if (second == null)
            return first;

        if (target.Length == first.Length + second.Length)
        {
            first.CopyTo(target, 0);
            second.CopyTo(target, first.Length);
            return target;
        }

        return null;
    }

    /// <summary>
    /// Same null handling as above, but the result goes into a newly allocated array.
    /// </summary>
    public static int[] Concat(int[] first, int[] second)
    {
        if (first == null)
            return second;

        if (second == null)
            return first;

        int[] result = new int[first.Length + second.Length];
        first.CopyTo(result, 0);
        second.CopyTo(result, first.Length);
        return result;
    }

    /// <summary>
    /// A null array counts as length 0.
    /// </summary>
    public static int TotalLength<T>(T[] first, T[] second)
    {
        if (second == null && first == null)
            return 0;

        if (first == null)
            return second.Length;

        if (second == null)
            return first.Length;

        return first.Length + second.Length;
    }
}
