using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Helper Methods for Array Manipulation 
/// </summary>
static class ArrayHelpers
{
    /// <summary>
    /// Fills an array with a specified value
    /// </summary>
    /// <param name="array">The array</param>
    /// <param name="value">Value to fill</param>
    /// <param name="start_index">Index of the first element to fill</param>
    /// <param name="count">Elements to fill</param>
    public static void FillRange<T>(T[] array, T value, int start_index, int count)
    {
        // Array.Fill throws ArgumentOutOfRangeException when the range exceeds the array.
        Array.Fill(array, value, start_index, count);
    }

    /// <summary>
    /// Splits an array to blocks
    /// </summary>
    /// <param name="array">The array</param>
    /// <param name="start_index">Starting index of the split range</param>
    /// <param name="count">Elements count of the split range</param>
    /// <param name="block_size">Elements count per block</param>
    /// <returns>The splitted blocks</returns>
    public static IEnumerable<ArraySegment<byte>> EnumerateByteSegments(Array array, int start_index, int count, int block_size)
    {
        // block_size must be positive, or index never advances. The last block is shorter: start
        // 0, count 10, block 4 gives blocks of 4, 4 and 2.
        for (int index = start_index; index < start_index + count; index += block_size)
        {
            // The cast runs lazily on enumeration and throws InvalidCastException unless the array
            // is a byte[]. Segments share the array and are not copies.
            yield return new ArraySegment<byte>(
                (byte[])array, index,
                Math.Min(block_size, start_index + count - index)
            );
        }
    }

    /// <summary>
    /// Get the byte size of a type
    /// </summary>
    /// <param name="type">The type</param>
    /// <returns>The byte size of the type</returns>
    public static int GetElementSize(Type type)
    {
        // Reference types report the size of a reference. Marshal.SizeOf reports the unmanaged
        // marshaled size, which for char is 1 byte, so char is pinned to its managed 2 bytes.
        if (!type.IsValueType)
            return IntPtr.Size;
        else if (type == typeof(char))
            return 2;
        else if (type == typeof(decimal))
            return 16;
        else
            return Marshal.SizeOf(type);
    }

    /// <summary>
    /// Clears an array
    /// </summary>
    /// <typeparam name="T">The type of the element in the array</typeparam>
    /// <param name="data">The array to clear</param>
    public static void ClearArray<T>(T[] data) where T:struct
    {
        ClearRange(data, 0, data.Length);
    }

    /// <summary>
    /// Clears an array range
    /// </summary>
    /// <typeparam name="T">The type of the element in the array</typeparam>
    /// <param name="data">The array to clear</param>
    /// <param name="offset">The starting position of the range to clear</param>
    /// <param name="count">The total of elements to clear</param>
    public static void ClearRange<T>(T[] data, int offset, int count) where T : struct
    {
        // Span Clear sets each element to default; the span constructor throws if offset and count
        // fall outside the array.
        data.AsSpan(offset, count).Clear();
    }

    /// <summary>
    /// Copy a multipage buffer to a single page buffer
    /// </summary>
    /// <param name="source">The source buffer</param>
    /// <param name="source_region">The source region in the buffer</param>
    /// <param name="dest">The destination buffer</param>
    /// <param name="dest_region">The destination region in the buffer</param>
    public static void WriteRegionToStream(Buffer2 source, ImageRegion source_region, byte[] dest, ImageRegion dest_region, long block_size)
    {
        if (source == null || dest == null)
        {
            throw new ArgumentNullException(source == null ? "source buffer" : "dest buffer");
        }
        int count;
        // The source row stride is the aligned row width times 8. For example, if Align returned
        // 64, each source row would span 512 bytes.
        long block_size_s = Buffer2.Align(source_region.Width * block_size) * 8;
        long block_size_d = Buffer2.Align(dest_region.Width * block_size);
        long block_size_ds = block_size_d * 8;
        long line_size_d = block_size_d * dest_region.Height;
        // Source rows are checked against the 8x stride, while dest is checked against the
        // unscaled line size.
        if (source.Length < block_size_s * source_region.Height || dest.Length < line_size_d)
        {
            throw new ArgumentException("buffer size mismatch");
        }

        // Only rows and columns of the merged region are copied; every offset below is taken
        // relative to each region's own top-left corner.
        var merged_region = ImageRegion.Merge(source_region, dest_region);
        long part_size = merged_region.Width * block_size;

        for (count = merged_region.Top; count < merged_region.Bottom; count++)
        {
            // Row offset uses the source stride and column offset uses the element size. Position
            // must be set before each Read because rows are not contiguous.
            long s_pos = (count - source_region.Top) * block_size_s + (merged_region.Left - source_region.Left) * block_size;
            source.Position = s_pos;
            // Dest rows are spaced by block_size_ds, which is the aligned dest width times 8.
            long part_pos = (count - dest_region.Top) * block_size_ds + (merged_region.Left - dest_region.Left) * block_size;
            source.Read(dest, part_pos, part_size);
        }
    }

    /// <summary>
    /// A generic array copy
    /// </summary>
    /// <typeparam name="T">Type of the elements of the array</typeparam>
    /// <param name="sourceArray">The source array</param>
    /// <param name="sourceRegion">The source region in the source array</param>
    /// <param name="destArray">The destination array</param>
    /// <param name="destRegion">The destination region in the destination array</param>
    /// <returns></returns>
    public static ImageRegion CopyTypedRegion<T>(T[] sourceArray, ImageRegion sourceRegion, T[] destArray, ImageRegion destRegion)
    {
        return CopyArrayRegion((Array)sourceArray, sourceRegion, (Array)destArray, destRegion);
    }

    /// <summary>
    /// A generic array copy
    /// </summary>
    /// <param name="sourceArray">The source array</param>
    /// <param name="sourceRegion">The source region in the source array</param>
    /// <param name="destArray">The destination array</param>
    /// <param name="destRegion">The destination region in the destination array</param>
    /// <returns></returns>
    public static ImageRegion CopyArrayRegion(Array sourceArray, ImageRegion sourceRegion, Array destArray, ImageRegion destRegion)
    {
        if (sourceArray == null || destArray == null)
        {
            throw new ArgumentNullException("sourceArray & destArray must not null");
        }
        int elem_count;
        // Arrays are treated as row-major with the region width as the row stride. Only the total
        // size is checked here; Array.Copy still throws if a row falls outside an array.
        if (sourceArray.Length < sourceRegion.Width * sourceRegion.Height ||
            destArray.Length < destRegion.Width * destRegion.Height)
        {
            throw new ArgumentException("buffer size mismatch");
        }

        ImageRegion merged = ImageRegion.Merge(sourceRegion, destRegion);
        for (elem_count = merged.Top; elem_count < merged.Bottom; elem_count++)
        {
            // Example: source region at Left 2, Top 1, Width 5, with merged at Left 3, Top 2,
            // gives (2-1)*5 + (3-2) = 6.
            int srcStart = (elem_count - sourceRegion.Top) * sourceRegion.Width + (merged.Left - sourceRegion.Left);
            int dstStart = (elem_count - destRegion.Top) * destRegion.Width + (merged.Left - destRegion.Left);
            // Array.Copy requires element types that are compatible between the two arrays,
            // otherwise it throws.
            Array.Copy(sourceArray, srcStart, destArray, dstStart, merged.Width);
        }
        return merged;
    }

    /// <summary>
    /// Compare two byte array
    /// </summary>
    /// <param name="first">The first array</param>
    /// <param name="last">The second array</param>
    /// <returns>Yes if equal else No</returns>
    public static bool BytesEqual(byte[] first, byte[] last)
    {
        // A null array counts as empty, so null and an empty array compare equal here, unlike
        // ArraysEqual.
        var len1 = (first == null) ? 0 : first.Length;
        var len2 = (last == null) ? 0 : last.Length;

        if (len1 == len2)
        {
            if (len1 > 0 && len2 > 0)
            {
                for (var index = 0; index < len1; index++)
                {
                    if (first[index] != last[index]) return false;
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Compare two float[] array
    /// </summary>
    /// <param name="first">The first array</param>
    /// <param name="last">The second array</param>
    /// <returns>Yes if equal else No</returns>
    public static bool FloatsEqual(float[] first, float[] last)
    {
        var len1 = (first == null) ? 0 : first.Length;
        var len2 = (last == null) ? 0 : last.Length;

        if (len1 == len2)
        {
            if (len1 > 0 && len2 > 0)
            {
                for (var index = 0; index < len1; index++)
                {
                    // Uses float !=, so any NaN makes the arrays unequal and 0.0f equals -0.0f.
                    if (first[index] != last[index]) return false;
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Compare two Color[] array
    /// </summary>
    /// <param name="first">The first array</param>
    /// <param name="last">The second array</param>
    /// <returns>Yes if equal else No</returns>
    public static bool ElementsEqual(Color2[] first, Color2[] last)
    {
        var len1 = (first == null) ? 0 : first.Length;
        var len2 = (last == null) ? 0 : last.Length;

        if (len1 == len2)
        {
            if (len1 > 0 && len2 > 0)
            {
                for (var index = 0; index < len1; index++)
                {
                    // Relies on the == operator defined by Color2.
                    if (!(first[index] == last[index])) return false;
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Compare two T[] array
    /// </summary>
    /// <typeparam name="T">the type of each array item</typeparam>
    /// <param name="first">The first array</param>
    /// <param name="last">The second array</param>
    /// <returns>Yes if equal else No</returns>
    public static bool ArraysEqual<T>(T[] first, T[] last)
    {
        // Here null is equal only to null; a null and an empty array are not equal.
        if (first == last)  // same instance or both null
            return true;

        if (first == null || last == null) // one of them is null
            return false;

        if (first.Length != last.Length) // arrays are with different sizes
            return false;

        // The default comparer uses IEquatable<T> when T implements it, so overridden Equals
        // decides equality.
        var comparer = System.Collections.Generic.EqualityComparer<T>.Default;
        for (int index = 0; index < first.Length; index++)
        {
            if (!comparer.Equals(first[index], last[index]))
                return false;
        }
        return true;
    }

    /// <summary>
    /// Compare arrays
    /// </summary>
    /// <typeparam name="T">the type of each array item</typeparam>
    /// <param name="first">The first array</param>
    /// <param name="last">The second array</param>
    /// <returns>Yes if equal else No</returns>
    public static bool ListsEqual<T>(IList<T> first, IList<T> last)
    {
        // ReferenceEquals avoids any == overload on the list types.
        if (ReferenceEquals(first, last))  // same instance or both null
            return true;

        if (first == null || last == null) // one of them is null
            return false;

        if (first.Count != last.Count) // arrays are with different sizes
            return false;

        var comparer = System.Collections.Generic.EqualityComparer<T>.Default;
        for (int index = 0; index < first.Count; index++)
        {
            if (!comparer.Equals(first[index], last[index]))
                return false;
        }
        return true;
    }

    /// <summary>
    /// Checks whether two array segments are equal
    /// </summary>
    /// <typeparam name="T">The element type provided in the array</typeparam>
    /// <param name="array">The array</param>
    /// <param name="offsetA">Segment A offset</param>
    /// <param name="offsetB">Segment B offset</param>
    /// <param name="length">Segment length</param>
    /// <returns>True if segments are equal, false otherwise</returns>
    public static bool RangesEqual<T>(T[] array, int offsetA, int offsetB, int length)
    {
        if (array == null)
        {
            throw new ArgumentNullException(nameof(array));
        }
        if (offsetA >= array.Length || offsetA < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(offsetA));
        }
        if (offsetB >= array.Length || offsetB < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(offsetB));
        }
        // A zero length throws rather than returning true.
        if (length <= 0 || offsetA + length > array.Length || offsetB + length > array.Length)
        {
            throw new ArgumentOutOfRangeException(nameof(length));
        }
        // Identical offsets compare a range with itself, so the loop is skipped.
        if (offsetA == offsetB)
        {
            // same offset
            return true;
        }
        for (int index = 0; index < length; index++)
        {
            // Throws NullReferenceException if the element at offsetA is null.
            if (!array[offsetA + index].Equals(array[offsetB + index]))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Check the int and buffer length. Throw exception when failed.
    /// </summary>
    /// <param name="buffer">the array</param>
    /// <param name="bufferSize">the int maybe greater than sizeof(buffer)</param>
    /// <param name="addtionalCheckSize">the int must less than sizeof(buffer)</param>
    public static void ValidateRange(Array buffer, int bufferSize, int addtionalCheckSize)
    {
        ValidateNamedRange(buffer, bufferSize, addtionalCheckSize, "buffer", "bufferSize", "addtionalCheckSize");
    }

    /// <summary>
    /// Check the int and buffer length. Throw exception when failed.
    /// </summary>
    /// <param name="buffer">the array</param>
    /// <param name="bufferSize">the int maybe greater than sizeof(buffer)</param>
    /// <param name="addtionalCheckSize">the int must less than sizeof(buffer)</param>
    /// <param name="bufferName">buffer's name</param>
    /// <param name="bufferSizeName">bufferSize's parameter name</param>
    /// <param name="addtionalCheckSizeName">additionalCheckSize's parameter name</param>
    public static void ValidateNamedRange(Array buffer, int bufferSize, int addtionalCheckSize, string bufferName, string bufferSizeName, string addtionalCheckSizeName)
    {
        ArrayHelpers.ThrowIfNull(buffer, bufferName);
        // The extra size is checked before bufferSize, so when both are negative the exception
        // names the extra size.
        ArrayHelpers.ThrowIfNegative(addtionalCheckSize, addtionalCheckSizeName);
        ArrayHelpers.ThrowIfNegative(bufferSize, bufferSizeName);
        // A bufferSize of 0 is accepted even for an empty buffer; otherwise it must be below
        // Length.
        if (buffer.Length <= bufferSize&& bufferSize!=0)
        {
            throw new ArgumentOutOfRangeException(bufferSizeName, "mut be positive and less than buffer's length.");
        }
        else 
        {
            // bufferSize plus the extra size may reach Length but not exceed it: Length 10,
            // bufferSize 4 accepts 6 and rejects 7.
            if (buffer.Length < bufferSize + addtionalCheckSize)
            {
                throw new ArgumentOutOfRangeException(addtionalCheckSizeName, "mut be positive and less than buffer's length - bufferSize.");
            }
        }
    }

    /// <summary>
    /// Throws exception if value is negative
    /// </summary>
    /// <param name="number">Value to check</param>
    /// <param name="paramName">Name of the parameter inside a method</param>
    public static void ThrowIfNegative(int number, string paramName)
    {
        if (number < 0)
        {
            throw new ArgumentOutOfRangeException(paramName, "mut be positive.");
        }
    }

    /// <summary>
    /// Throws exception if value is negative
    /// </summary>
    /// <param name="number">Value to check</param>
    /// <param name="paramName">Name of the parameter inside a method</param>
    public static void ThrowIfNegativeLong(long number, string paramName)
    {
        if (number < 0)
        {
            throw new ArgumentOutOfRangeException(paramName, "mut be positive.");
        }
    }

    /// <summary>
    /// Throws exception if value is empty
    /// </summary>
    /// <param name="value">Value to check</param>
    /// <param name="paramName">Name of the parameter inside a method</param>
    public static void ThrowIfNull(Array value, string paramName)
    {
        if (value == null)
        {
            throw new ArgumentNullException(paramName);
        }
    }

    /// <summary>
    /// Create a byte array's copy
    /// </summary>
    /// <param name="matrix">copied array</param>
    /// <returns></returns>
    public static byte[] CloneBytes(byte[] matrix)
    {
        byte[] temp = null;
        if (matrix != null)
        {
            temp = new byte[matrix.Length];
            // BlockCopy counts bytes, not elements; a null input returns null.
            Buffer.BlockCopy(matrix, 0, temp, 0, matrix.Length);
        }
        return temp;
    }

    /// <summary>
    /// Create a short array's copy
    /// </summary>
    /// <param name="matrix">copied array</param>
    /// <returns></returns>
    public static short[] CloneShorts(short[] matrix)
    {
        short[] temp = null;
        if (matrix != null)
        {
            temp = new short[matrix.Length];
            // Two bytes per element.
            Buffer.BlockCopy(matrix, 0, temp, 0, matrix.Length * 2);
        }
        return temp;
    }

    /// <summary>
    /// Create a ushort array's copy
    /// </summary>
    /// <param name="matrix">copied array</param>
    /// <returns></returns>
    public static ushort[] CloneUShorts(ushort[] matrix)
    {
        ushort[] temp = null;
        if (matrix != null)
        {
            temp = new ushort[matrix.Length];
            Buffer.BlockCopy(matrix, 0, temp, 0, matrix.Length * 2);
        }
        return temp;
    }

    /// <summary>
    /// Create an int array's copy
    /// </summary>
    /// <param name="matrix">copied array</param>
    /// <returns></returns>
    public static int[] CloneInts(int[] matrix)
    {
        int[] temp = null;
        if (matrix != null)
        {
            temp = new int[matrix.Length];
            // Four bytes per element.
            Buffer.BlockCopy(matrix, 0, temp, 0, matrix.Length * 4);
        }
        return temp;
    }

    /// <summary>
    /// Create a uint array's copy
    /// </summary>
    /// <param name="matrix">copied array</param>
    /// <returns></returns>
    public static uint[] CloneUInts(uint[] matrix)
    {
        uint[] temp = null;
        if (matrix != null)
        {
            temp = new uint[matrix.Length];
            Buffer.BlockCopy(matrix, 0, temp, 0, matrix.Length * 4);
        }
        return temp;
    }

    /// <summary>
    /// Create an sbyte array's copy
    /// </summary>
    /// <param name="matrix">copied array</param>
    /// <returns></returns>
    public static sbyte[] CloneSBytes(sbyte[] matrix)
    {
        sbyte[] temp = null;
        if (matrix != null)
        {
            temp = new sbyte[matrix.Length];
            Buffer.BlockCopy(matrix, 0, temp, 0, matrix.Length);
        }
        return temp;
    }

    /// <summary>
    /// Create a float array's copy
    /// </summary>
    /// <param name="matrix">copied array</param>
    /// <returns></returns>
    public static float[] CloneFloats(float[] matrix)
    {
        float[] temp = null;
        if (matrix != null)
        {
            temp = new float[matrix.Length];
            Buffer.BlockCopy(matrix, 0, temp, 0, matrix.Length * 4);
        }
        return temp;
    }

    /// <summary>
    /// Create a double array's copy
    /// </summary>
    /// <param name="matrix">copied array</param>
    /// <returns></returns>
    public static double[] CloneDoubles(double[] matrix)
    {
        double[] temp = null;
        if (matrix != null)
        {
            temp = new double[matrix.Length];
            // Eight bytes per element.
            Buffer.BlockCopy(matrix, 0, temp, 0, matrix.Length * 8);
        }
        return temp;
    }

    /// <summary>
    /// Math copy method
    /// </summary>
    /// <param name="source">源头</param>
    /// <param name="destination">目标</param>
    /// <param name="length">长度</param>
    public static unsafe void CopyDoublePointers(double* source, double* destination, int length)
    {
        // A null source copies nothing; a length of zero or less also copies nothing.
        if (source != null)
        {
            for (var index = 0; index < length; index++)
                *destination++ = *source++;
        }
    }

    /// <summary>
    /// Create a copy of an array range
    /// </summary>
    /// <typeparam name="T">带复制的数组类型</typeparam>
    /// <param name="array">带复制数组</param>
    /// <param name="offset">偏移量</param>
    /// <param name="length">复制数量</param>
    /// <returns></returns>
    public static T[] Slice<T>(T[] array, int offset, int length)
    {
        if (array == null)
        {
            throw new ArgumentNullException(nameof(array));
        }
        // The offset must index an existing element, so an empty array always throws.
        if (offset >= array.Length || offset < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(offset));
        }
        // A zero-length slice throws instead of returning an empty array.
        if (length <= 0 || offset + length > array.Length)
        {
            throw new ArgumentOutOfRangeException(nameof(length));
        }
        var temp = new T[length];
        Array.Copy(array, offset, temp, 0, temp.Length);
        return temp;
    }

    /// <summary>
    /// Convert hexadecimal string to byte array
    /// </summary>
    internal static byte[] ParseHexBytes(string s)
    {
        // An odd-length string drops its last character, so "ABC" gives one byte from "AB";
        // Convert.ToByte throws FormatException on a non-hex pair.
        int length = s.Length / 2;
        byte[] bytes = new byte[length];
        for (int i = 0; i < length; i++)
        {
            bytes[i] = Convert.ToByte(s.Substring(i * 2, 2), 16);
        }
        return bytes;
    }
    /// <summary>
    /// Convert hexadecimal string to int array
    /// </summary>
    internal static int[] ParseHexInts(string s, int length)
    {
        // Each int takes "length" characters and leftover characters are dropped, so a
        // 10-character string with length 4 gives two ints. A length of zero throws
        // DivideByZeroException here.
        int len = s.Length / length;
        int[] bytes = new int[len];
        for (int i = 0; i < len; i++)
        {
            bytes[i] = Convert.ToInt32(s.Substring(i * length, length), 16);
        }
        return bytes;
    }

    /// <summary>
    /// Check whether there is a predefined sub-array at the given position in the target array
    /// </summary>
    /// <param name="target">target array</param>
    /// <param name="pos">position in target array</param>
    /// <param name="check">predefined sub-array</param>
    /// <returns>true when check content is valid</returns>
    public static bool ContainsSequence(byte[] target, int pos, byte[] check)
    {
        if (null == check || null == target) { return false; }
        // A match must end at or before pos, so pos smaller than the sequence length can never
        // match.
        if (check.Length == 0 || pos < check.Length) { return false; }
        // Start positions run from 0 to pos - check.Length. For pos 4 and a 2-byte check, starts
        // 0, 1 and 2 are tried, so only target[0..3] is searched.
        for (int i = 0; i <= pos - check.Length; i++)
        {
            // The inner loop has no bound of its own; it ends by returning true once every byte of
            // check has matched, or by breaking on the first mismatch.
            for (int j = 0; ; j++)
            {
                if (j >= check.Length)
                {
                    return true;
                }
                if (target[i + j] != check[j])
                {
                    break;
                }
            }
        }
        return false;
    }
}
