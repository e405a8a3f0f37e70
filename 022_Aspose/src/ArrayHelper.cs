/*
 * Static array helpers with no shared state: element-by-element equality checks, an
 * order-dependent hash that agrees with ListsEqual, argument checks that throw ArgumentException
 * types, shallow copies of primitive arrays, raw pointer copies, slicing, hex parsing and byte
 * trimming. ByteArraysEqual, FloatArraysEqual and ColorArraysEqual treat null and empty as equal.
 * ArraysEqual and ListsEqual tell null apart from empty. ValidateRange passes fixed parameter
 * names to ValidateRangeNamed, which runs the null and sign checks before the bounds checks.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD;

internal static class ArrayHelper
{
    /// <summary>
    /// Null counts as length 0, so null and new byte[0] compare equal, while null and {1} fail on
    /// the length test. Elements are compared only when both lengths match.
    /// </summary>
    public static bool ByteArraysEqual(byte[] c1, byte[] c2)
    {
        var c1Length = c1 == null ? 0 : c1.Length;
        var c2Length = c2 == null ? 0 : c2.Length;
        if (c1Length == c2Length)
        {
            if (c1Length > 0 && c2Length > 0)
            {
                for (int i = 0; i < c1Length; i++)
                {
                    if (c1[i] != c2[i])
                        return false;
                }
            }
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Uses the float == operator, so {NaN} never equals {NaN}, while 0f and -0f match.
    /// </summary>
    public static bool FloatArraysEqual(float[] c1, float[] c2)
    {
        var c1Length = c1 == null ? 0 : c1.Length;
        var c2Length = c2 == null ? 0 : c2.Length;
        if (c1Length == c2Length)
        {
            if (c1Length > 0 && c2Length > 0)
            {
                for (int i = 0; i < c1Length; i++)
                {
                    if (c1[i] != c2[i])
                        return false;
                }
            }
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Compares each pair with the Color == operator and keeps the null-as-empty rule of
    /// ByteArraysEqual.
    /// </summary>
    public static bool ColorArraysEqual(Color[] c1, Color[] c2)
    {
        var c1Length = c1 == null ? 0 : c1.Length;
        var c2Length = c2 == null ? 0 : c2.Length;
        if (c1Length == c2Length)
        {
            if (c1Length > 0 && c2Length > 0)
            {
                for (int i = 0; i < c1Length; i++)
                {
                    if (!(c1[i] == c2[i]))
                        return false;
                }
            }
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Unlike the three typed checks above, null equals only null here: null against an empty array
    /// returns false at the null test. EqualityComparer&lt;T&gt;.Default uses IEquatable&lt;T&gt;
    /// or Equals, so for float elements NaN does equal NaN.
    /// </summary>
    public static bool ArraysEqual<T>(T[] c1, T[] c2)
    {
        // The same reference, including both arguments being null, returns true before the null
        // test is reached.
        if (ReferenceEquals(c1, c2))
        {
            return true;
        }
        if (c1 == null || c2 == null)
        {
            return false;
        }
        if (c1.Length != c2.Length)
        {
            return false;
        }
        var comparer = EqualityComparer<T>.Default;
        for (int i = 0; i < c1.Length; i++)
        {
            if (!comparer.Equals(c1[i], c2[i]))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Same rules as ArraysEqual but over IList&lt;T&gt;, so an array and a List&lt;T&gt; holding
    /// equal items in the same order compare equal.
    /// </summary>
    public static bool ListsEqual<T>(IList<T> c1, IList<T> c2)
    {
        if (ReferenceEquals(c1, c2))
        {
            return true;
        }
        if (c1 == null || c2 == null)
        {
            return false;
        }
        if (c1.Count != c2.Count)
        {
            return false;
        }
        var comparer = EqualityComparer<T>.Default;
        for (int i = 0; i < c1.Count; i++)
        {
            if (!comparer.Equals(c1[i], c2[i]))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Hash built from each item, so lists that ListsEqual finds equal hash alike.
    /// </summary>
    public static int GetArrayHashCode<T>(IList<T> list)
    {
        // Null hashes to 0, the same value as an empty list.
        if (list == null)
        {
            return 0;
        }
        int hash = 0;
        // Lets the multiply wrap on overflow instead of throwing in a checked build.
        unchecked
        {
            foreach (T item in list)
            {
                // Multiplication binds tighter than XOR and each step folds in the previous hash,
                // so order matters: item hashes 1 then 2 give 397^2 = 399, while 2 then 1 give
                // 794^1 = 795. Null items add 0.
                hash = hash * 397 ^ (item != null ? item.GetHashCode() : 0);
            }
        }
        return hash;
    }

    public static void ValidateRange(Array array, int offset, int count)
    {
        // The three parameter names come from the string table and only label the thrown
        // exceptions.
        ValidateRangeNamed(array, offset, count, StringTable.DecodeString(2109581607), StringTable.DecodeString(2109574645), StringTable.DecodeString(2109587014));
    }

    public static void ValidateRangeNamed(Array array, int offset, int count, string arrayName, string offsetName, string countName)
    {
        ValidateNotNull(array, arrayName);
        ValidateNonNegativeInt(count, countName);
        ValidateNonNegativeInt(offset, offsetName);
        // An offset equal to the length is allowed only when it is 0, so an empty array passes
        // with offset 0, but a 4-element array with offset 4 throws here even when count is 0.
        if (array.Length <= offset && offset != 0)
            throw new System.ArgumentOutOfRangeException(offsetName, "offset must be less than count");
        // Length 10 with offset 6 fails for count 5, since 11 > 10, and passes for count 4.
        if (array.Length < offset + count)
            throw new System.ArgumentOutOfRangeException(countName, "Specified count is invalid for the specified array and offset");
    }

    public static void ValidateNonNegativeInt(int value, string referenceName)
    {
        if (value < 0)
            throw new System.ArgumentOutOfRangeException(referenceName, "Value must be great or equal to 0");
    }

    public static void ValidateNonNegativeLong(long value, string referenceName)
    {
        if (value < 0)
            throw new System.ArgumentOutOfRangeException(referenceName, "Value must be great or equal to 0");
    }

    public static void ValidateNotNull(Array value, string referenceName)
    {
        if (value == null)
            throw new System.ArgumentNullException(referenceName);
    }

    /// <summary>
    /// Each Clone method returns null for null. Otherwise it allocates a new array of the same
    /// length and block-copies it; Buffer.BlockCopy counts bytes, so the count is length times
    /// element size (1 here, 2 for short, 4 for int and float, 8 for double).
    /// </summary>
    public static byte[] CloneBytes(byte[] from)
    {
        byte[] to = null;
        if (from != null)
        {
            to = new byte[from.Length];
            Buffer.BlockCopy(from, 0, to, 0, from.Length);
        }
        return to;
    }

    public static short[] CloneShorts(short[] from)
    {
        short[] to = null;
        if (from != null)
        {
            to = new short[from.Length];
            Buffer.BlockCopy(from, 0, to, 0, from.Length * 2);
        }
        return to;
    }

    public static ushort[] CloneUShorts(ushort[] from)
    {
        ushort[] to = null;
        if (from != null)
        {
            to = new ushort[from.Length];
            Buffer.BlockCopy(from, 0, to, 0, from.Length * 2);
        }
        return to;
    }

    public static int[] CloneInts(int[] from)
    {
        int[] to = null;
        if (from != null)
        {
            to = new int[from.Length];
            Buffer.BlockCopy(from, 0, to, 0, from.Length * 4);
        }
        return to;
    }

    public static uint[] CloneUInts(uint[] from)
    {
        uint[] to = null;
        if (from != null)
        {
            to = new uint[from.Length];
            Buffer.BlockCopy(from, 0, to, 0, from.Length * 4);
        }
        return to;
    }

    public static sbyte[] CloneSBytes(sbyte[] from)
    {
        sbyte[] to = null;
        if (from != null)
        {
            to = new sbyte[from.Length];
            Buffer.BlockCopy(from, 0, to, 0, from.Length);
        }
        return to;
    }

    public static float[] CloneFloats(float[] from)
    {
        float[] to = null;
        if (from != null)
        {
            to = new float[from.Length];
            Buffer.BlockCopy(from, 0, to, 0, from.Length * 4);
        }
        return to;
    }

    public static double[] CloneDoubles(double[] from)
    {
        double[] to = null;
        if (from != null)
        {
            to = new double[from.Length];
            Buffer.BlockCopy(from, 0, to, 0, from.Length * 8);
        }
        return to;
    }

    /// <summary>
    /// Null gives null. The caller must make sure from points at no fewer than length readable
    /// doubles, because nothing checks it; a negative length throws OverflowException when the
    /// array is created.
    /// </summary>
    public static unsafe double[] CopyDoublesFromPointer(double* from, int length)
    {
        if (from == null)
        {
            return null;
        }

        double[] result = new double[length];
        // Pinning stops the garbage collector from moving result while p writes through it.
        fixed (double* r = result)
        {
            double* p = r;
            for (int i = 0; i < length; i++)
            {
                *p++ = *from++;
            }
        }
        return result;
    }

    public static unsafe float[] CopyFloatsFromPointer(float* from, int length)
    {
        if (from == null)
        {
            return null;
        }

        float[] result = new float[length];
        fixed (float* r = result)
        {
            float* p = r;
            for (int i = 0; i < length; i++)
            {
                *p++ = *from++;
            }
        }
        return result;
    }

    /// <summary>
    /// Nothing is written when from is null. length is checked neither against from.Length nor
    /// against the target, so the caller must keep it within both.
    /// </summary>
    public static unsafe void CopyFloatsToPointer(float[] from, float* to, int length)
    {
        if (from != null)
        {
            fixed (float* src = from)
            {
                float* p = src;
                for (int i = 0; i < length; i++)
                {
                    *to++ = *p++;
                }
            }
        }
    }

    public static unsafe void CopyDoublesToPointer(double[] from, double* to, int length)
    {
        if (from != null)
        {
            fixed (double* src = from)
            {
                double* p = src;
                for (int i = 0; i < length; i++)
                {
                    *to++ = *p++;
                }
            }
        }
    }

    /// <summary>
    /// Only from is tested for null; to must point at length writable doubles.
    /// </summary>
    public static unsafe void CopyPointerDoubles(double* from, double* to, int length)
    {
        if (from != null)
        {
            for (int i = 0; i < length; i++)
            {
                *to++ = *from++;
            }
        }
    }

    /// <summary>
    /// startIndex must lie in [0, Length) and length must be at least 1 with the end inside the
    /// array: for 5 items, startIndex 3 with length 2 copies items 3 and 4, and length 3 throws.
    /// </summary>
    public static TElement[] Slice<TElement>(TElement[] data, int startIndex, int length)
    {
        if (data == null) throw new ArgumentNullException("data");

        if (startIndex >= data.Length || startIndex < 0)
        {
            throw new ArgumentOutOfRangeException("startIndex");
        }

        if (length <= 0 || startIndex + length > data.Length)
        {
            throw new ArgumentOutOfRangeException("height");
        }

        var to = new TElement[length];
        Array.Copy(data, startIndex, to, 0, to.Length);

        return to;
    }

    /// <summary>
    /// Parses two characters per byte in base 16, in either case: "0aFf1" gives {0x0A, 0xFF}, and
    /// the odd last character is ignored. A non-hex pair throws FormatException.
    /// </summary>
    internal static byte[] HexToBytes(string str)
    {
        int len = str.Length / 2;
        var res = new byte[len];
        for (int i = 0; i < len; i++)
        {
            res[i] = Convert.ToByte(str.Substring(i * 2, 2), 16);
        }
        return res;
    }

    /// <summary>
    /// Reads cnt characters per value: "00ff0100" with cnt 4 gives {255, 256}, and leftover
    /// characters are ignored. With cnt 8, "ffffffff" gives -1.
    /// </summary>
    internal static int[] HexToInts(string str, int cnt)
    {
        int len = str.Length / cnt;
        var res = new int[len];
        for (int i = 0; i < len; i++)
        {
            res[i] = Convert.ToInt32(str.Substring(i * cnt, cnt), 16);
        }
        return res;
    }

    /// <summary>
    /// Removes bytes listed in predicate from both ends: {0,0,5,0,7,0} with {0} gives {5,0,7}. Null
    /// or empty input is returned as the same reference. Array.Exists throws on a null predicate
    /// once there is data.
    /// </summary>
    internal static byte[] TrimBytes(byte[] aByte, byte[] predicate)
    {
        var data = aByte;
        if (data == null || data.Length == 0)
            return data;

        var index = 0;
        while (index < data.Length && Array.Exists(predicate, item => item == data[index]))
            index++;
        var end = data.Length - 1;
        // The end >= index bound keeps the back scan from passing the front one; if every byte
        // matches, index reaches Length, end starts below it, and newLen is 0.
        while (end >= index && Array.Exists(predicate, item => item == data[end]))
            end--;
        var newLen = (end - index + 1);
        if (newLen <= 0)
            return new byte[0];

        var res = new byte[newLen];
        Array.Copy(data, index, res, 0, newLen);
        return res;
    }
}
