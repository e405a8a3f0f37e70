/*
 * Static helpers for arrays: equality and prefix tests, text rendering of byte and float arrays, a
 * range binary search, fill and copy helpers, and assertion methods that throw
 * InvalidOperationException at the first mismatch. Messages and separators come from StringTable
 * by id. DebuggerStepThrough makes the debugger step over every method. No method checks for null
 * arrays, so a null argument fails as soon as its Length or elements are read.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Text;

[DebuggerStepThrough]
internal static class ArrayUtil {
    /// <summary>
    /// Lengths are compared first, so arrays of different sizes return false without reading any
    /// element. After that, the first differing position ends the loop.
    /// </summary>
    public static bool ArraysEqual(char[] first, char[] second) {
        if (first.Length != second.Length) {
            return false;
        }

        for (int i = 0; i < first.Length; i++) {
            if (first[i] != second[i]) {
                return false;
            }
        }

        return true;
    }

    public static bool ArraysEqual(byte[] a, byte[] b) {
        if (a.Length != b.Length) {
            return false;
        }

        for (int i = 0; i < a.Length; i++) {
            if (a[i] != b[i]) {
                return false;
            }
        }

        return true;
    }

    public static bool ArraysEqual(int[] a, int[] b) {
        if (a.Length != b.Length) {
            return false;
        }

        for (int i = 0; i < a.Length; i++) {
            if (a[i] != b[i]) {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Uses float !=, so a NaN at the same position in both arrays makes them unequal, while 0.0
    /// and -0.0 count as equal.
    /// </summary>
    public static bool ArraysEqual(float[] a, float[] b) {
        if (a.Length != b.Length) {
            return false;
        }

        for (int i = 0; i < a.Length; i++) {
            if (a[i] != b[i]) {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// A null buffer yields a fixed table string instead of an exception; otherwise the whole
    /// buffer is formatted.
    /// </summary>
    public static string ToHexString(byte[] buffer) {
        if (buffer == null) {
            return StringTable.GetString(1522891523);
        }

        return ToHexString(buffer, 0, buffer.Length);
    }

    /// <summary>
    /// Each of count bytes from bufIndex on is appended through a table format string. A count of
    /// zero or less gives an empty string, and a range past the end throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static string ToHexString(byte[] buffer, int bufIndex, int count) {
        if (buffer == null) {
            return StringTable.GetString(1522891523);
        }

        StringBuilder stringBuilder = new StringBuilder();
        while (count > 0) {
            stringBuilder.AppendFormat(StringTable.GetString(1522891764), buffer[bufIndex]);
            bufIndex++;
            count--;
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Capacity guesses ten characters per value. Example: {1, 2.5} becomes "[1", the table
    /// separator, "2.5" and "]", with numbers in the current culture's format.
    /// </summary>
    public static string FloatArrayToString(float[] values) {
        var stringBuilder = new StringBuilder(values.Length * 10);
        stringBuilder.Append('[');
        var first = true;
        foreach (var value in values) {
            if (!first) {
                stringBuilder.Append(StringTable.GetString(1522931808));
            } else {
                first = false;
            }

            stringBuilder.Append(value);
        }

        stringBuilder.Append(']');
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Searches array[start .. start+length-1], which must be sorted ascending, and returns a
    /// matching index (any one if values repeat) or the complement of the insertion point. Example:
    /// for {1,3,5} and value 4, mid 1 holds 3 so low becomes 2, then mid 2 holds 5 so high becomes
    /// 1. The loop ends and ~2 = -3 is returned, from which ~ recovers 2.
    /// </summary>
    public static int BinarySearch(int[] array, int start, int length, int value) {
        int num = start;
        int num2 = start + length - 1;
        while (num <= num2) {
            // + binds tighter than >>, so this is (low + high) / 2.
            int num3 = num + num2 >> 1;
            int num4 = array[num3];
            if (num4 == value) {
                return num3;
            }

            if (num4 < value) {
                num = num3 + 1;
            } else {
                num2 = num3 - 1;
            }
        }

        return ~num;
    }

    public static void Fill(byte[] array, byte value, int offset, int count) {
        for (int i = 0; i < count; i++) {
            array[i + offset] = value;
        }
    }

    public static bool PrefixEquals(byte[] array, byte[] array2, int count) {
        for (int i = 0; i < count; i++) {
            if (array[i] != array2[i]) {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// The shared prefix is checked before the lengths, so a differing element is reported with its
    /// index and both values even when the lengths also differ.
    /// </summary>
    public static void AssertEqual(char[] first, char[] second) {
        int num = Math.Min(first.Length, second.Length);
        for (int i = 0; i < num; i++) {
            if (first[i] != second[i]) {
                throw new InvalidOperationException(string.Format(StringTable.GetString(1522891770), i, first[i], second[i]));
            }
        }

        if (first.Length != second.Length) {
            throw new InvalidOperationException(string.Format(StringTable.GetString(1522891695), first.Length, second.Length));
        }
    }

    public static void AssertEqual(byte[] first, byte[] second) {
        int num = Math.Min(first.Length, second.Length);
        for (int i = 0; i < num; i++) {
            if (first[i] != second[i]) {
                throw new InvalidOperationException(string.Format(StringTable.GetString(1522891770), i, first[i], second[i]));
            }
        }

        if (first.Length != second.Length) {
            throw new InvalidOperationException(string.Format(StringTable.GetString(1522891695), first.Length, second.Length));
        }
    }

    public static void AssertEqual(short[] array, short[] array2) {
        int num = Math.Min(array.Length, array2.Length);
        for (int i = 0; i < num; i++) {
            if (array[i] != array2[i]) {
                throw new InvalidOperationException(string.Format(StringTable.GetString(1522891770), i, array[i], array2[i]));
            }
        }

        if (array.Length != array2.Length) {
            throw new InvalidOperationException(string.Format(StringTable.GetString(1522891695), array.Length, array2.Length));
        }
    }

    /// <summary>
    /// An element passes when its absolute difference is at most precision. The first element
    /// further apart throws, and only then is a length mismatch checked.
    /// </summary>
    public static void AssertNear(float[] array, float[] array2, float precision) {
        int num = Math.Min(array.Length, array2.Length);
        for (int i = 0; i < num; i++) {
            if (Math.Abs(array[i] - array2[i]) > precision) {
                throw new InvalidOperationException(string.Format(StringTable.GetString(1522891391), i, array[i], array2[i], precision));
            }
        }

        if (array.Length != array2.Length) {
            throw new InvalidOperationException(string.Format(StringTable.GetString(1522891695), array.Length, array2.Length));
        }
    }

    public static void ValidateEqualLength(byte[] array, byte[] array2) {
        if (array.Length != array2.Length) {
            throw new InvalidOperationException(string.Format(StringTable.GetString(1522891695), array.Length, array2.Length));
        }
    }

    /// <summary>
    /// The result always has the requested length. Only the bytes the source has are copied, so a
    /// 3-byte source with length 5 gives 5 bytes with the last 2 zero.
    /// </summary>
    public static byte[] CopyPrefix(byte[] array, int length) {
        byte[] array2 = new byte[length];
        if (length > array.Length) {
            length = array.Length;
        }

        Array.Copy(array, array2, length);
        return array2;
    }

    /// <summary>
    /// Each element is unboxed to int, so an element of any other type throws InvalidCastException.
    /// </summary>
    public static int[] ToIntArray(ArrayList list) {
        int[] array = new int[list.Count];
        for (int i = 0; i < array.Length; i++) {
            array[i] = (int)list[i];
        }

        return array;
    }
}
