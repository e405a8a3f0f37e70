/*
 * Static helpers that fill, clear, clone, compare and validate arrays, copy rectangular regions
 * between row-major buffers, split primitive arrays into raw byte chunks and parse hex text into
 * numbers. The class holds no state, so every method works only on its arguments. Argument checks
 * funnel through ValidateArrayRange, which runs the null and negativity checks in a fixed order
 * before testing bounds. Both rectangle copies lay a buffer out as rows of its bounds' width,
 * starting at the bounds' origin, and copy only where the source and destination bounds overlap.
 * GetElementSize supplies the per-element byte width that EnumerateByteSegments uses to turn
 * element offsets into byte offsets.
 */
using SelneNo;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

// noinspection ALL
// ReSharper disable All
#pragma warning disable 1591
[ApiAttribute]
internal static class ArrayUtils2
{
    public static void FillRange<T>(T[] array, T value, int startIndex, int count)
    {
        // A count of -1 stands for the whole array length, so it is only in range together with a
        // startIndex of 0; Array.Fill throws ArgumentOutOfRangeException for any other start.
        if (count == -1)
        {
            count = array.Length;
        }
        Array.Fill(array, value, startIndex, count);
    }

    public static IEnumerable<ArraySegment<byte>> EnumerateByteSegments(System.Array array, int offset, int count, int maxBufferSize)
    {
        // A byte array needs no conversion, so it is handed back as a single segment over the
        // caller's own array with no size limit applied.
        if (array is byte[] bytes)
        {
            yield return new ArraySegment<byte>(bytes, offset, count);
        }
        else
        {
            // bool arrays are special-cased because Marshal.SizeOf reports a marshaled bool as 4
            // bytes, while each element of a managed bool array takes 1 byte.
            int lenItem = array is bool[] ? 1 : ArrayUtils2.GetElementSize(array.GetType().GetElementType());
            int bufferLength = count * lenItem;
            int actualBufferLength = Math.Min(maxBufferSize, bufferLength);
            // One buffer is allocated up front and reused on every iteration, so each yielded
            // segment is only valid until the enumerator moves on; callers must consume or copy it
            // first.
            byte[] buffer = new byte[actualBufferLength];
            // Offsets are converted from elements to bytes, because Buffer.BlockCopy works in
            // bytes. For example, an int array with offset 3 and count 10 gives begin 12 and end
            // 52, so with maxBufferSize 16 the loop yields chunks of 16, 16 and 8 bytes.
            int begin = offset * lenItem;
            int end = begin + bufferLength;
            while (begin < end)
            {
                int lenBuffer = Math.Min(actualBufferLength, end - begin);
                Buffer.BlockCopy(array, begin, buffer, 0, lenBuffer);
                begin += lenBuffer;
                yield return new ArraySegment<byte>(buffer, 0, lenBuffer);
            }
        }
    }

    public static int GetElementSize(Type type)
    {
        int size;
        if (type.IsValueType)
        {
            // Marshal.SizeOf gives the unmanaged marshaled size, which is 1 for char under ANSI
            // marshaling. char is therefore forced to its managed 2 bytes and decimal to 16.
            size = (type == typeof(char) ? 2 : (type == typeof(decimal) ? 16 : Marshal.SizeOf(type)));
        }
        else
        {
            // Any reference type counts as one pointer, 4 or 8 bytes depending on the process.
            size = IntPtr.Size;
        }
        return size;
    }


    /// <summary>
    /// Zeroes every element in place and returns the same array, so the call can be chained.
    /// </summary>
    public static T[] ClearArray<T>(T[] array)
      where T : struct
    {
        ArrayUtils2.ClearArray<T>(array, 0, array.Length);
        return array;
    }

    public static void ClearArray<T>(T[] array, int startIndex, int count)
     where T : struct
    {
        // The span constructor throws ArgumentOutOfRangeException when startIndex and count do not
        // fit the array, so nothing is cleared in that case.
        array.AsSpan(startIndex, count).Clear();
    }

    public static void CopyRectangleToStream(BitUtils source, Rectangle sourceBounds, byte[] destination, Rectangle destinationBounds, long bitsPerPixel)
    {
        if (source == null || destination == null)
        {
            throw new ArgumentNullException(source == null ? StringDecoder.DecodeString(312491837) : StringDecoder.DecodeString(312491818));
        }
        // Strides are kept in bits, which is why the BitsToBytes row length is multiplied by 8;
        // each row therefore begins on a byte boundary even when width times bitsPerPixel is not a
        // multiple of 8.
        long sourceStride = (BitUtils.BitsToBytes(sourceBounds.Width * bitsPerPixel) * 8L);
        long destinationRowBytes = BitUtils.BitsToBytes(destinationBounds.Width * bitsPerPixel);
        long destinationStride = destinationRowBytes * 8L;
        long destinationSize = destinationRowBytes * destinationBounds.Height;
        // The source is checked against its bit stride times its row count, while the destination
        // is checked in bytes against its row length times its height.
        if (source.Length < sourceStride * sourceBounds.Height || destination.Length < destinationSize)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312491725));
        }
        // Only the overlap of the two bounds is copied, and an overlap with zero height leaves the
        // loop with nothing to do.
        Rectangle rectangle = Rectangle.Intersect(sourceBounds, destinationBounds);
        long rowBits = rectangle.Width * bitsPerPixel;
        int index;
        for (index = rectangle.Y; index < rectangle.Bottom; ++index)
        {
            // Each row's bit position is found from the row's distance below the bounds' top and
            // the overlap's distance from the bounds' left edge. For example, with 4 bits per
            // pixel, a source stride of 32 bits, sourceBounds at (0,0) and an overlap starting at
            // (2,1), row 1 starts at bit 1*32 + 2*4 = 40.
            long sourcePosition = ((index - sourceBounds.Y) * sourceStride) + ((rectangle.X - sourceBounds.X) * bitsPerPixel);
            source.Position = sourcePosition;
            long destinationOffset = ((index - destinationBounds.Y) * destinationStride) + ((rectangle.X - destinationBounds.X) * bitsPerPixel);
            // ReadBits reads from the current source Position, which is why Position is set again
            // on every row before the read.
            source.ReadBits(destination, destinationOffset, rowBits);
        }
    }

    /// <summary>
    /// Passes the typed arrays to the Array overload, whose Array.Copy also accepts non-generic
    /// arrays.
    /// </summary>
    public static Rectangle CopyRectangle<T>(T[] source, Rectangle sourceBounds, T[] destination, Rectangle destinationBounds) => ArrayUtils2.CopyRectangle((Array)source, sourceBounds, (Array)destination, destinationBounds);

    public static Rectangle CopyRectangle(System.Array source, Rectangle sourceBounds, System.Array destination, Rectangle destinationBounds)
    {
        if (source == null | destination == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312491663));
        }
        // Each buffer must hold at least width times height elements of its own bounds, since the
        // row indexing below assumes that layout.
        if (source.Length < sourceBounds.Width * sourceBounds.Height || destination.Length < destinationBounds.Width * destinationBounds.Height)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312491725));
        }
        Rectangle rectangle = Rectangle.Intersect(sourceBounds, destinationBounds);
        for (int index1 = rectangle.Y; index1 < rectangle.Bottom; ++index1)
        {
            // The same flat-index formula serves both buffers. For example, with sourceBounds
            // (0,0,4,3) and destinationBounds (2,1,4,3), the overlap is (2,1,2,2); row 1 copies 2
            // elements from source index 6 to destination index 0, and row 2 copies from 10 to 4.
            int sourceIndex = ((index1 - sourceBounds.Y) * sourceBounds.Width) + (rectangle.X - sourceBounds.X);
            int destinationIndex = ((index1 - destinationBounds.Y) * destinationBounds.Width) + (rectangle.X - destinationBounds.X);
            Array.Copy(source, sourceIndex, destination, destinationIndex, rectangle.Width);
        }
        // Returns the overlap so the caller knows which region of the destination was actually
        // written.
        return rectangle;
    }

    /// <summary>
    /// Copies each source row into the destination row that already sits at the same index; the
    /// destination's row arrays are written into, not replaced. destination must have at least as
    /// many rows as source, and each of those rows must be at least as long as the source row, or
    /// Array.Copy throws.
    /// </summary>
    [ApiAttribute]
    public static void CopyJaggedArray<T>(T[][] source, T[][] destination)
    {
        ArrayUtils2.ValidateArrayRange(destination, 0, source.Length);
        for (int index = 0; index < source.Length; ++index)
        {
            T[] array = source[index];
            Array.Copy(array, destination[index], array.Length);
        }
    }

    public static bool ArrayEquals(byte[] first, byte[] second)
    {
        // A null array counts as length 0, so null and an empty array compare equal in this
        // overload and in the float and Color overloads.
        int length1 = first == null ? 0 : first.Length;
        int length2 = second == null ? 0 : second.Length;
        if (length1 != length2)
        {
            return false;
        }
        if (length1 > 0 && length2 > 0)
        {
            for (int index = 0; index < length1; ++index)
            {
                if ((int)first[index] != (int)second[index])
                {
                    return false;
                }
            }
        }
        return true;
    }

    public static bool ArrayEquals(float[] first, float[] second)
    {
        int length1 = first == null ? 0 : first.Length;
        int length2 = second == null ? 0 : second.Length;
        if (length1 != length2)
        {
            return false;
        }
        if (length1 > 0 && length2 > 0)
        {
            for (int index = 0; index < length1; ++index)
            {
                // Values are compared as doubles with ==, so NaN never equals NaN and an array
                // holding NaN is never equal to anything; 0.0 and -0.0 compare equal.
                if ((double)first[index] != (double)second[index])
                {
                    return false;
                }
            }
        }
        return true;
    }

    public static bool ArrayEquals(Color[] first, Color[] second)
    {
        int length1 = first == null ? 0 : first.Length;
        int length2 = second == null ? 0 : second.Length;
        if (length1 != length2)
        {
            return false;
        }
        if (length1 > 0 && length2 > 0)
        {
            for (int index = 0; index < length1; ++index)
            {
                // Elements are compared with the Color type's == operator.
                if (!(first[index] == second[index]))
                {
                    return false;
                }
            }
        }
        return true;
    }

    public static bool ArrayEquals<T>(T[] first, T[] second)
    {
        // Returns true at once when both are the same reference, which also covers two nulls.
        if ((object)first == (object)second)
        {
            return true;
        }
        // Unlike the byte, float and Color overloads, this one treats null and an empty array as
        // different.
        if (first == null || second == null)
        {
            return false;
        }
        if (first.Length != second.Length)
        {
            return false;
        }
        EqualityComparer<T> equalityComparer = EqualityComparer<T>.Default;
        for (int index = 0; index < first.Length; ++index)
        {
            if (!equalityComparer.Equals(first[index], second[index]))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Compares element by element with EqualityComparer&lt;T&gt;.Default; the first check is on
    /// references, so two nulls are equal, while null and an empty list are not.
    /// </summary>
    public static bool ArrayEquals<T>(IList<T> first, IList<T> second)
    {
        if (first == second)
        {
            return true;
        }
        if (first == null || second == null)
        {
            return false;
        }
        if (first.Count != second.Count)
        {
            return false;
        }
        EqualityComparer<T> equalityComparer = EqualityComparer<T>.Default;
        for (int index = 0; index < first.Count; ++index)
        {
            if (!equalityComparer.Equals(first[index], second[index]))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Checks the range using fixed parameter names taken from StringDecoder.
    /// </summary>
    public static void ValidateArrayRange(Array array, int offset, int count)
    {
        ArrayUtils2.ValidateArrayRange(array, offset, count, StringDecoder.DecodeString(312481016), StringDecoder.DecodeString(312491637), StringDecoder.DecodeString(312486308));
    }

    /// <summary>
    /// The checks run in a fixed order: null array, then negative count, then negative offset, then
    /// the bounds.
    /// </summary>
    public static void ValidateArrayRange(Array array, int offset, int count, string arrayName, string offsetName, string countName)
    {
        ArrayUtils2.ValidateNotNull(array, arrayName);
        ArrayUtils2.ValidateNotNegative(count, countName);
        ArrayUtils2.ValidateNotNegative(offset, offsetName);
        // An offset equal to or past the end is only accepted when it is 0, so an empty array
        // passes with offset 0. For example, a length-5 array with offset 5 and count 0 is
        // rejected on the offset.
        if (array.Length <= offset)
        {
            if (offset != 0)
            {
                throw new ArgumentOutOfRangeException(offsetName, StringDecoder.DecodeString(312491526));
            }
        }
        // The end of the range may equal the array length but not exceed it; for example, length 5
        // allows offset 2 with count 3 but not with count 4.
        if (array.Length < offset + count)
        {
            throw new ArgumentOutOfRangeException(countName, StringDecoder.DecodeString(312525248));
        }
    }

    public static void ValidateNotNegative(int value, string name)
    {
        if (value < 0)
        {
            throw new ArgumentOutOfRangeException(name, StringDecoder.DecodeString(312525212));
        }
    }

    public static void ValidateNotNegative(long value, string name)
    {
        if (value < 0L)
        {
            throw new ArgumentOutOfRangeException(name, StringDecoder.DecodeString(312525212));
        }
    }

    public static void ValidateNotNull(Array array, string name)
    {
        if (array == null)
        {
            throw new ArgumentNullException(name);
        }
    }

    /// <summary>
    /// Each Clone method returns null for null input and otherwise a new array of the same length
    /// holding a copy of the source.
    /// </summary>
    public static byte[] CloneBytes(byte[] source)
    {
        byte[] dst = null;
        if (source != null)
        {
            dst = new byte[source.Length];
            Buffer.BlockCopy(source, 0, dst, 0, source.Length);
        }
        return dst;
    }

    public static short[] CloneShorts(short[] source)
    {
        short[] dst = null;
        if (source != null)
        {
            dst = new short[source.Length];
            // Buffer.BlockCopy counts bytes, so the element count is multiplied by the element
            // size: 2 for short and ushort, 4 for int, uint and float, and 8 for double.
            Buffer.BlockCopy(source, 0, dst, 0, source.Length * 2);
        }
        return dst;
    }

    public static ushort[] CloneUShorts(ushort[] source)
    {
        ushort[] dst = null;
        if (source != null)
        {
            dst = new ushort[source.Length];
            Buffer.BlockCopy(source, 0, dst, 0, source.Length * 2);
        }
        return dst;
    }

    public static int[] CloneInts(int[] source)
    {
        int[] dst = null;
        if (source != null)
        {
            dst = new int[source.Length];
            Buffer.BlockCopy(source, 0, dst, 0, source.Length * 4);
        }
        return dst;
    }

    public static uint[] CloneUInts(uint[] source)
    {
        uint[] dst = null;
        if (source != null)
        {
            dst = new uint[source.Length];
            Buffer.BlockCopy(source, 0, dst, 0, source.Length * 4);
        }
        return dst;
    }

    public static sbyte[] CloneSBytes(sbyte[] source)
    {
        sbyte[] dst = null;
        if (source != null)
        {
            dst = new sbyte[source.Length];
            Buffer.BlockCopy(source, 0, dst, 0, source.Length);
        }
        return dst;
    }

    public static float[] CloneFloats(float[] source)
    {
        float[] dst = null;
        if (source != null)
        {
            dst = new float[source.Length];
            Buffer.BlockCopy(source, 0, dst, 0, source.Length * 4);
        }
        return dst;
    }

    public static double[] CloneDoubles(double[] source)
    {
        double[] dst = null;
        if (source != null)
        {
            dst = new double[source.Length];
            Buffer.BlockCopy(source, 0, dst, 0, source.Length * 8);
        }
        return dst;
    }

    /// <summary>
    /// Copies count doubles from source to destination, moving both pointers forward one element
    /// per step; a null source or a count of 0 or less copies nothing.
    /// </summary>
    public static unsafe void CopyDoubles(double* source, double* destination, int count)
    {
        if ((IntPtr)source != IntPtr.Zero)
        {
            for (int index = 0; index < count; ++index)
            {
                double* currentDestination = destination;
                double* nextDestination = destination + 1;
                double* currentSource = source;
                double* nextSource = source + 1;
                *currentDestination = *currentSource;
                destination = nextDestination;
                source = nextSource;
            }
        }
    }

    /// <summary>
    /// Returns a new array holding length elements starting at begin.
    /// </summary>
    public static T[] Subarray<T>(T[] array, int begin, int length)
    {
        if (array == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312525240));
        }
        // begin must be an existing index, so an empty array always throws here.
        if (begin >= array.Length || begin < 0)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312525135));
        }
        // length must be at least 1 and the slice must end within the array, so an empty result is
        // never returned.
        if (length <= 0 || begin + length > array.Length)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312491600));
        }
        T[] objArray = new T[length];
        Array.Copy(array, begin, objArray, 0, objArray.Length);
        return objArray;
    }

    internal static byte[] HexToBytes(string hex)
    {
        // Reads two hex digits per byte and ignores an odd trailing character. For example, "0AFF"
        // gives {10, 255}; a non-hex pair makes Convert.ToByte throw FormatException.
        int length = hex.Length / 2;
        byte[] numArray = new byte[length];
        for (int index = 0; index < length; ++index)
        {
            numArray[index] = Convert.ToByte(hex.Substring(index * 2, 2), 16);
        }
        return numArray;
    }

    /// <summary>
    /// Splits the string into fixed-width groups of digitsPerValue hex digits and drops any shorter
    /// tail. For example, "00FF10" with 3 digits gives 0x00F = 15 and 0xF10 = 3856.
    /// </summary>
    internal static int[] HexToInts(string hex, int digitsPerValue)
    {
        int length = hex.Length / digitsPerValue;
        int[] numArray = new int[length];
        for (int index = 0; index < length; ++index)
        {
            // Convert.ToInt32 with base 16 reads an eight-digit group as a two's-complement value,
            // so "FFFFFFFF" gives -1.
            numArray[index] = Convert.ToInt32(hex.Substring(index * digitsPerValue, digitsPerValue), 16);
        }
        return numArray;
    }

    /// <summary>
    /// Searches only the first length bytes of data for pattern, trying every start position in
    /// turn; null inputs, an empty pattern or a pattern longer than length all give false.
    /// </summary>
    public static bool ContainsSequence(byte[] data, int length, byte[] pattern)
    {
        if (pattern is null || data is null)
            return false;

        if (pattern.Length == 0 || length < pattern.Length)
            return false;

        // The last start tried is length - pattern.Length, so a match must end within the first
        // length bytes. For example, with length 5 and a 2-byte pattern, starts 0 through 3 are
        // tried.
        for (int start = 0; start <= length - pattern.Length; ++start)
        {
            int index;
            // The empty loop body is intended: index stops at the first mismatch, so reaching
            // pattern.Length means every byte matched.
            for (index = 0; index < pattern.Length && (int)data[start + index] == (int)pattern[index]; ++index)
            {
            }
            if (index == pattern.Length)
            {
                return true;
            }
        }
        return false;
    }
}
