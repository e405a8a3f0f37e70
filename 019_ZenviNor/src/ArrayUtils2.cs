/*
 * Static helpers for arrays of primitive values: element-by-element equality tests, assertion
 * checks that throw InvalidOperationException at the first difference, text formatting of byte and
 * float arrays, a binary search over a range, a fill, prefix compare and prefix copy, and an
 * ArrayList-to-int[] conversion. The methods keep no state and do not depend on each other, except
 * the single-array byte Format, which hands the whole array to the ranged overload. Message texts,
 * format strings and separators are looked up in ResourceStrings2 by numeric id. Only the two byte
 * Format overloads check for a null array.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Security.Principal;
using System.Text;
using ZenviNor.ExternalDependencies;
using ZenviNor.FileFormats.Cad.CadObjects.Types;
using ZenviNor.Fonts;
using ZenviNor.Internal.Ms;
using System.Collections;

[DebuggerStepThrough]
internal static class ArrayUtils2
{
    /// <summary>
    /// Arrays of different lengths are unequal before any element is read; otherwise the loop stops
    /// at the first differing index, so {'a','b'} against {'a','c'} returns false after checking
    /// index 1. Two empty arrays are equal.
    /// </summary>
    public static bool ArrayEquals(char[] input, char[] other)
    {
        if (input.Length != other.Length)
        {
            return false;
        }
        for (int i = 0; i < input.Length; i++)
        {
            if (input[i] != other[i])
            {
                return false;
            }
        }
        return true;
    }

    public static bool ArrayEquals(byte[] input, byte[] other)
    {
        if (input.Length != other.Length)
        {
            return false;
        }
        for (int i = 0; i < input.Length; i++)
        {
            if (input[i] != other[i])
            {
                return false;
            }
        }
        return true;
    }

    public static bool ArrayEquals(int[] input, int[] other)
    {
        if (input.Length != other.Length)
        {
            return false;
        }
        for (int i = 0; i < input.Length; i++)
        {
            if (input[i] != other[i])
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Elements are compared with exact equality and no tolerance, so 0.1 + 0.2 against 0.3 counts
    /// as different, and an array that holds NaN never equals any array, not even itself.
    /// </summary>
    public static bool ArrayEquals(double[] input, double[] other)
    {
        if (input.Length != other.Length)
        {
            return false;
        }
        for (int i = 0; i < input.Length; i++)
        {
            if (input[i] != other[i])
            {
                return false;
            }
        }
        return true;
    }

    public static string Format(byte[] input)
    {
        if (input != null)
        {
            return Format(input, 0, input.Length);
        }
        // A null array formats as a fixed resource string rather than throwing.
        return ResourceStrings2.GetString(-923344661);
    }

    /// <summary>
    /// Appends input[offset] through input[offset + count - 1], each through the same resource
    /// format string. A count of zero or less gives an empty string, and a range that runs past the
    /// end throws IndexOutOfRangeException partway through the loop.
    /// </summary>
    public static string Format(byte[] input, int offset, int count)
    {
        if (input == null)
        {
            return ResourceStrings2.GetString(-923344661);
        }
        StringBuilder stringBuilder = new StringBuilder();
        while (count > 0)
        {
            stringBuilder.AppendFormat(ResourceStrings2.GetString(-923530889), input[offset]);
            offset++;
            count--;
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Builds a bracketed list with a resource separator between items, so {1, 2} becomes "[1" +
    /// separator + "2]" and an empty array becomes "[]". StringBuilder.Append(float) formats each
    /// number with the current culture. The capacity of ten characters per item only sizes the
    /// initial buffer.
    /// </summary>
    public static string Format(float[] input)
    {
        StringBuilder stringBuilder = new StringBuilder(input.Length * 10);
        stringBuilder.Append('[');
        // flag is true only before the first item, so the separator goes between items and never
        // in front of the first.
        bool flag = true;
        foreach (float num in input)
        {
            if (!flag)
            {
                stringBuilder.Append(ResourceStrings2.GetString(-923333588));
            }
            else
            {
                flag = false;
            }
            stringBuilder.Append(num);
        }
        stringBuilder.Append(']');
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Searches input[start .. start + length - 1], which must be sorted ascending. It returns the
    /// index of a match, which may be any one of several equal values, or else the bitwise
    /// complement of the insertion point, as Array.BinarySearch does. Example: {1,3,5}, start 0,
    /// length 3, value 4. Mid 1 holds 3, which is less than 4, so low becomes 2. Mid 2 holds 5,
    /// which is greater, so high becomes 1. The loop ends and returns ~2 = -3, from which a caller
    /// recovers 2 with ~result.
    /// </summary>
    public static int BinarySearch(int[] input, int start, int length, int value)
    {
        int num = start;
        int num2 = start + length - 1;
        while (num <= num2)
        {
            int num3 = (num + num2) >> 1;
            int num4 = input[num3];
            if (num4 == value)
            {
                return num3;
            }
            if (num4 < value)
            {
                num = num3 + 1;
            }
            else
            {
                num2 = num3 - 1;
            }
        }
        // When the loop ends, num is the position where value would be inserted, so a negative
        // result always encodes a valid insertion point. With length 0 the result is ~start.
        return ~num;
    }

    /// <summary>
    /// Writes value into input[offset] through input[offset + count - 1]; a count of zero or less
    /// leaves the array untouched.
    /// </summary>
    public static void Fill(byte[] input, byte value, int offset, int count)
    {
        for (int num = 0; num < count; num++)
        {
            input[num + offset] = value;
        }
    }

    /// <summary>
    /// Compares only the first count elements and never checks lengths, so both arrays must hold at
    /// least count items. A count of 0 returns true.
    /// </summary>
    public static bool PrefixEquals(byte[] input, byte[] other, int count)
    {
        for (int num = 0; num < count; num++)
        {
            if (input[num] != other[num])
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Differences inside the shared prefix are checked before the lengths, so {'a','x'} against
    /// {'a','y','z'} reports index 1 rather than the length mismatch. A length difference throws
    /// only when the shared prefix matches, and equal arrays return normally.
    /// </summary>
    public static void AssertEqual(char[] input, char[] other)
    {
        int count = Math.Min(input.Length, other.Length);
        for (int i = 0; i < count; i++)
        {
            if (input[i] != other[i])
            {
                throw new InvalidOperationException(string.Format(ResourceStrings2.GetString(-923530887), i, input[i], other[i]));
            }
        }
        if (input.Length != other.Length)
        {
            throw new InvalidOperationException(string.Format(ResourceStrings2.GetString(-923530994), input.Length, other.Length));
        }
    }

    public static void AssertEqual(byte[] input, byte[] other)
    {
        int count = Math.Min(input.Length, other.Length);
        for (int i = 0; i < count; i++)
        {
            if (input[i] != other[i])
            {
                throw new InvalidOperationException(string.Format(ResourceStrings2.GetString(-923530887), i, input[i], other[i]));
            }
        }
        if (input.Length != other.Length)
        {
            throw new InvalidOperationException(string.Format(ResourceStrings2.GetString(-923530994), input.Length, other.Length));
        }
    }

    public static void AssertEqual(short[] input, short[] other)
    {
        int count = Math.Min(input.Length, other.Length);
        for (int i = 0; i < count; i++)
        {
            if (input[i] != other[i])
            {
                throw new InvalidOperationException(string.Format(ResourceStrings2.GetString(-923530887), i, input[i], other[i]));
            }
        }
        if (input.Length != other.Length)
        {
            throw new InvalidOperationException(string.Format(ResourceStrings2.GetString(-923530994), input.Length, other.Length));
        }
    }

    /// <summary>
    /// An element passes when the absolute difference is at most tolerance, so 1.0 against 1.05
    /// with tolerance 0.1 passes while 1.0 against 1.2 fails. The float tolerance is widened to
    /// double for the comparison.
    /// </summary>
    public static void AssertEqual(double[] input, double[] other, float tolerance)
    {
        int count = Math.Min(input.Length, other.Length);
        for (int i = 0; i < count; i++)
        {
            if (Math.Abs(input[i] - other[i]) > tolerance)
            {
                throw new InvalidOperationException(string.Format(ResourceStrings2.GetString(-923530498), i, input[i], other[i], tolerance));
            }
        }
        if (input.Length != other.Length)
        {
            throw new InvalidOperationException(string.Format(ResourceStrings2.GetString(-923530994), input.Length, other.Length));
        }
    }

    /// <summary>
    /// Each float element is widened to double before subtracting, so its representation error
    /// counts toward the difference; 0.1f, for instance, widens to about 0.10000000149.
    /// </summary>
    public static void AssertEqual(double[] input, float[] other, float tolerance)
    {
        int count = Math.Min(input.Length, other.Length);
        for (int i = 0; i < count; i++)
        {
            if (Math.Abs(input[i] - other[i]) > tolerance)
            {
                throw new InvalidOperationException(string.Format(ResourceStrings2.GetString(-923530498), i, input[i], other[i], tolerance));
            }
        }
        if (input.Length != other.Length)
        {
            throw new InvalidOperationException(string.Format(ResourceStrings2.GetString(-923530994), input.Length, other.Length));
        }
    }

    /// <summary>
    /// Only the lengths are compared; the contents are not read.
    /// </summary>
    public static void ValidateLengths(byte[] input, byte[] other)
    {
        if (input.Length != other.Length)
        {
            throw new InvalidOperationException(string.Format(ResourceStrings2.GetString(-923530994), input.Length, other.Length));
        }
    }

    /// <summary>
    /// Returns a new array of exactly length bytes. A shorter input fills the front and leaves the
    /// rest zero, so {7,8,9} with length 5 gives {7,8,9,0,0}; a longer input is cut off.
    /// </summary>
    public static byte[] CopyPrefix(byte[] input, int length)
    {
        byte[] array = new byte[length];
        if (length > input.Length)
        {
            length = input.Length;
        }
        Array.Copy(input, array, length);
        return array;
    }

    /// <summary>
    /// Each element is unboxed with a cast to int, so an element that is not a boxed int, such as a
    /// boxed long or null, throws during the copy.
    /// </summary>
    public static int[] ToIntArray(ArrayList list)
    {
        int[] array = new int[list.Count];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = (int)list[i];
        }
        return array;
    }
}
