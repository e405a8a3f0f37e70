/// <summary>
/// Static helpers for comparing, hashing, range-checking, cloning and copying arrays, and for
/// parsing hex text into numbers. The byte, float and color equality overloads treat a null array
/// as empty. The generic overload keeps null apart from empty. GetArrayHashCode mixes item hashes
/// in order, so lists that compare equal item by item also hash alike. The Check methods throw
/// argument exceptions and belong before any indexing. The Clone methods return a new array of the
/// same length, or null for null input.
/// </summary>
internal static class ArrayHelper
{
    /// <summary>
    /// Null counts as length 0, so ArrayEquals(null, new byte[0]) is true. Otherwise the bytes are
    /// compared pairwise and the loop stops at the first mismatch.
    /// </summary>
    public static bool ArrayEquals(byte[] a1, byte[] a2)
    {
        var count1 = a1 == null ? 0 : a1.Length;
        var count2 = a2 == null ? 0 : a2.Length;
        if (count1 != count2)
        {
            return false;
        }

        if (count1 > 0 && count2 > 0)
        {
            for (var i = 0; i < count1; i++)
            {
                if (a1[i] != a2[i])
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Same null-as-empty rule for floats. Items are compared with !=, so an array holding NaN is
    /// never equal, even to itself, because NaN != NaN is true.
    /// </summary>
    public static bool ArrayEquals(float[] a1,float[] a2)
    {
        var count1 = a1 == null ? 0 : a1.Length;
        var count2 = a2 == null ? 0 : a2.Length;
        if (count1 != count2)
        {
            return false;
        }

        if (count1 > 0 && count2 > 0)
        {
            for (var i = 0; i < count1; i++)
            {
                if (a1[i] != a2[i])
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Same null-as-empty rule for color arrays, comparing items with the color type's != operator.
    /// </summary>
    public static bool ArrayEquals(ZenviNor.Color[] a1, ZenviNor.Color[] a2)
    {
        var count1 = a1 == null ? 0 : a1.Length;
        var count2 = a2 == null ? 0 : a2.Length;
        if (count1 != count2)
        {
            return false;
        }

        if (count1 > 0 && count2 > 0)
        {
            for (var i = 0; i < count1; i++)
            {
                if (a1[i] != a2[i])
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Unlike the typed overloads, a single null array is unequal even to an empty one. Two
    /// references to the same array, or two nulls, are equal at once.
    /// </summary>
    public static bool ArrayEquals<T>(T[] a1, T[] a2)
    {
        if (a1 == a2)
        {
            return true;
        }

        if (a1 == null || a2 == null)
        {
            return false;
        }

        if (a1.Length != a2.Length)
        {
            return false;
        }

        // The default comparer uses T's own Equals. For float this treats NaN as equal to NaN,
        // unlike the float overload above.
        var comparer = System.Collections.Generic.EqualityComparer<T>.Default;
        for (var i = 0; i < a1.Length; i++)
        {
            if (!comparer.Equals(a1[i], a2[i]))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Hash built from each item, so arrays that ArrayEquals finds equal hash alike.
    /// </summary>
    public static int GetArrayHashCode<T>(System.Collections.Generic.IList<T> list)
    {
        if (list == null)
        {
            // A null list hashes to 0, the same as an empty list.
            return 0;
        }

        int hash = 0;
        unchecked
        {
            foreach (T item in list)
            {
                // Multiplication binds before XOR, so each step is (hash * 397) ^ itemHash, with
                // null items adding 0. Order matters: hashes 1 then 2 give (1*397)^2 = 399, while
                // 2 then 1 give (2*397)^1 = 795. Overflow wraps because of unchecked.
                hash = hash * 397 ^ (item != null ? item.GetHashCode() : 0);
            }
        }
        return hash;
    }

    public static void CheckRange(System.Array array, int offset, int count)
    {
        // Uses the default parameter names "array", "offset" and "count" in any exception.
        CheckRange(array, offset, count, "array", "offset", "count");
    }

    public static void CheckRange(System.Array array, int offset, int count, string arrayName, string offsetName, string countName)
    {
        CheckNotNull(array, arrayName);
        CheckNonNegative(count, countName);
        CheckNonNegative(offset, offsetName);

        // An offset equal to the length is allowed only when it is 0, so an empty array still
        // accepts offset 0 with count 0. A 5-item array rejects offset 5.
        if (array.Length <= offset && offset != 0)
            throw new System.ArgumentOutOfRangeException(offsetName, "Offset must refer to a location within the array.");
        // The range must end inside the array. With length 5 and offset 3, count 2 passes and
        // count 3 throws.
        if (array.Length < offset + count)
            throw new System.ArgumentOutOfRangeException(countName, "Count must refer to a location within the array.");
    }

    public static void CheckNonNegative(int argument, string argumentName)
    {
        if (argument < 0)
        {
            throw new System.ArgumentOutOfRangeException(argumentName, "Cannot be negative.");
        }
    }

    public static void CheckNonNegative(long argument, string argumentName)
    {
        if (argument < 0)
        {
            throw new System.ArgumentOutOfRangeException(argumentName, "Cannot be negative.");
        }
    }

    public static void CheckNotNull(System.Array argument, string argumentName)
    {
        if (argument == null)
        {
            throw new System.ArgumentNullException(argumentName);
        }
    }

    /// <summary>
    /// Buffer.BlockCopy counts bytes, so each Clone method multiplies the length by its element
    /// size: 1 for bytes, 2 for shorts, 4 for ints and floats, 8 for doubles.
    /// </summary>
    public static byte[] CloneBytes(byte[] array)
    {
        byte[] result = null;
        if (array != null)
        {
            result = new byte[array.Length];
            System.Buffer.BlockCopy(array, 0, result, 0, array.Length);
        }

        return result;
    }

    public static short[] CloneShorts(short[] array)
    {
        short[] result = null;
        if (array != null)
        {
            result = new short[array.Length];
            System.Buffer.BlockCopy(array, 0, result, 0, array.Length * 2);
        }

        return result;
    }

    public static ushort[] CloneUShorts(ushort[] array)
    {
        ushort[] result = null;
        if (array != null)
        {
            result = new ushort[array.Length];
            System.Buffer.BlockCopy(array, 0, result, 0, array.Length * 2);
        }

        return result;
    }

    public static int[] CloneInts(int[] array)
    {
        int[] result = null;
        if (array != null)
        {
            result = new int[array.Length];
            System.Buffer.BlockCopy(array, 0, result, 0, array.Length * 4);
        }

        return result;
    }

    public static uint[] CloneUInts(uint[] array)
    {
        uint[] result = null;
        if (array != null)
        {
            result = new uint[array.Length];
            System.Buffer.BlockCopy(array, 0, result, 0, array.Length * 4);
        }

        return result;
    }

    public static sbyte[] CloneSBytes(sbyte[] array)
    {
        sbyte[] result = null;
        if (array != null)
        {
            result = new sbyte[array.Length];
            System.Buffer.BlockCopy(array, 0, result, 0, array.Length);
        }

        return result;
    }

    public static float[] CloneFloats(float[] array)
    {
        float[] result = null;
        if (array != null)
        {
            result = new float[array.Length];
            System.Buffer.BlockCopy(array, 0, result, 0, array.Length * 4);
        }

        return result;
    }

    public static double[] CloneDoubles(double[] array)
    {
        double[] result = null;
        if (array != null)
        {
            result = new double[array.Length];
            System.Buffer.BlockCopy(array, 0, result, 0, array.Length * 8);
        }

        return result;
    }

    /// <summary>
    /// Copies length doubles by walking both pointers forward. A null source copies nothing, and
    /// the caller must supply buffers holding at least length values.
    /// </summary>
    public static unsafe void CopyDoubles(double* source, double* target, int length)
    {
        if (source != null)
        {
            for (var i = 0; i < length; i++)
            {
                *target = *source; target++; source++;
            }
        }
    }

    /// <summary>
    /// Needs a start inside the array and at least one element that fits. With 4 items, index 1 and
    /// length 3 return items 1 to 3. Length 0 always throws, so an empty segment cannot be taken.
    /// </summary>
    public static T[] CopySegment<T>(T[] data, int index, int length)
    {
        if (data == null)
            throw new System.ArgumentNullException("data");
        if (index >= data.Length || index < 0)
            throw new System.ArgumentOutOfRangeException("index");
        if (length <= 0 || index + length > data.Length)
            throw new System.ArgumentOutOfRangeException("length");

        T[] destination = new T[length];
        System.Array.Copy(data, index, destination, 0, destination.Length);
        return destination;
    }

    internal static byte[] HexToBytes(string hex)
    {
        // Parses each pair of hex digits into a byte, and a trailing odd character is ignored:
        // "0A1" yields one byte, 0x0A. Non-hex digits make Convert.ToByte throw FormatException.
        int lenth = hex.Length / 2;
        byte[] bytes = new byte[lenth];
        for (int i = 0; i < lenth; i++)
            bytes[i] = System.Convert.ToByte(hex.Substring(i * 2, 2), 16);
        return bytes;
    }

    internal static int[] ParseHexInts(string hex, int in_count)
    {
        // Splits the text into chunks of in_count hex digits, each parsed as an Int32, and drops
        // leftover characters. For example, "00FF0010" with 4 gives [255, 16]. An in_count of 0
        // throws DivideByZeroException.
        int lenth = hex.Length / in_count;
        int[] bytes = new int[lenth];
        for (int i = 0; i < lenth; i++)
            bytes[i] = System.Convert.ToInt32(hex.Substring(i * in_count, in_count), 16);
        return bytes;
    }
}
