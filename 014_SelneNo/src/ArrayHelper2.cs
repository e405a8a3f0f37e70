using System;
using System.Collections;
using System.Collections.Generic;

using SelneNo;

/// <summary>The buffer utils class.</summary>
[SingleUse]
internal static class ArrayHelper2
{
    /// <summary>The set array fragment.</summary>
    /// <param name="array">The array.</param>
    /// <param name="value">The value.</param>
    /// <param name="startPos">The start pos.</param>
    /// <param name="endPos">The end pos.</param>
    /// <typeparam name="T">typeparam</typeparam>
    public static void Fill<T>(T[] array, T value, int startPos, int endPos)
    {
        // endPos is exclusive, and no bounds check is made, so an out-of-range index throws
        // IndexOutOfRangeException.
        for (var i = startPos; i < endPos; i++)
        {
            array[i] = value;
        }
    }

    /// <summary>
    /// Gets byte segments of specified buffers.
    /// </summary>
    /// <param name="buffers">The buffers.</param>
    /// <param name="offset">The start position to copy data.</param>
    /// <param name="length">The element count to copy.</param>
    /// <param name="bufferLength">The maximum data length in bytes for each segment.</param>
    /// <returns>Returns the list of <see cref="ArraySegment{T}"/></returns>
    public static IEnumerable<ArraySegment<byte>> AsSegments(Array buffers, int offset, int length, int bufferLength)
    {
        // A byte array is returned as a single segment with no copy, and bufferLength is ignored
        // in that case.
        if (buffers is byte[] byteBuffer)
        {
            yield return new ArraySegment<byte>(byteBuffer, offset, length);
            yield break;
        }

        // The offset and length count elements, not bytes, so both are scaled by the element size.
        var typeSize = buffers is bool[] ? 1 : GetElementSize(buffers.GetType().GetElementType());
        var lengthInBytes = length * typeSize;
        // The buffer is capped at the total byte count; for example, 10 ints with a 1024 limit
        // give a 40-byte buffer.
        bufferLength = Math.Min(bufferLength, lengthInBytes);

        // One scratch buffer is reused for every segment, so a caller must finish with a segment
        // before moving to the next, because the next one overwrites it.
        var tmp = new byte[bufferLength];
        var start = offset * typeSize;
        var end = start + lengthInBytes;
        while (start < end)
        {
            // The last segment may be shorter; for example, 40 bytes in chunks of 16 give segments
            // of 16, 16 and 8.
            var n = Math.Min(bufferLength, end - start);
            Buffer.BlockCopy(buffers, start, tmp, 0, n);
            start += n;
            yield return new ArraySegment<byte>(tmp, 0, n);
        }
    }

    /// <summary>
    /// Gets the storage size of each element of the specified <paramref name="type"/>.
    /// </summary>
    /// <param name="type">The type to get size.</param>
    /// <returns>The element size in bytes.</returns>
    public static int GetElementSize(Type type)
    {
        int size;
        if (type.IsValueType)
        {
            // char is set to 2 because Marshal.SizeOf reports its marshalled size, which is 1, not
            // its managed size.
            if (type == typeof(char))
            {
                size = 2;
            }
            else
            {
                if (type == typeof(decimal))
                {
                    // decimal is set to 16 explicitly, which matches its managed size.
                    size = 16;
                }
                else
                {
                    size = System.Runtime.InteropServices.Marshal.SizeOf(type);
                }
            }
        }
        else
        {
            // Reference-type elements count as the size of a pointer, which is 4 or 8 depending on
            // the process.
            size = IntPtr.Size;
        }

        return size;
    }

    /// <summary>
    /// Clears each element in buffer.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="buffer"></param>
    /// <returns>The cleared buffer.</returns>
    public static T[] Clear<T>(T[] buffer) where T : struct
    {
        // Throws NullReferenceException on a null buffer, because Length is read before ClearRange
        // is called.
        ClearRange(buffer, 0, buffer.Length);
        return buffer;
    }


    /// <summary>
    /// Clears a range of elements in buffer.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="buffer"></param>
    /// <param name="offset"></param>
    /// <param name="count"></param>
    /// <exception cref="ArgumentNullException"></exception>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public static void ClearRange<T>(T[] buffer, int offset, int count) where T : struct
    {
        Array.Clear(buffer, offset, count);
    }

    /// <summary>
    /// Copies the fragment from source buffer to destination buffer. 
    /// </summary>
    /// <param name="sourceBuffer">The source buffer.</param>
    /// <param name="sourceBounds">The bounds of copying fragment in source buffer in pixels.</param>
    /// <param name="destinationBuffer">The destination buffer.</param>
    /// <param name="destinationBounds">The bounds of copying fragment in destination buffer in pixels.</param>
    /// <param name="components">The component count.</param>
    /// <exception cref="System.ArgumentNullException">Buffers.</exception>
    /// <exception cref="System.ArgumentException">Invalid buffers length.</exception>
    public static void CopyRegionToStream(LineSizeCalculator sourceBuffer, Rectangle sourceBounds, byte[] destinationBuffer, Rectangle destinationBounds, long components)
    {
        if (sourceBuffer == null || destinationBuffer == null)
        {
            throw new ArgumentNullException(sourceBuffer == null ? StringTable.GetString(1522885194) : StringTable.GetString(1522885189));
        }

        // The source row stride is taken as the BitsToBytes result times 8, while the destination is
        // sized with BitsToBytes alone, so the two strides are not worked out the same way.
        var componentScanLineBytes = LineSizeCalculator.BitsToBytes(sourceBounds.Width * components) * 8;
        var destinationComponentScanLineBytes = LineSizeCalculator.BitsToBytes(destinationBounds.Width * components);
        // The destination row stride uses the same times-8 scaling as the source, although the
        // length check on the next lines uses the unscaled value.
        var destinationComponentLine = destinationComponentScanLineBytes * 8;
        var destinationLength = destinationComponentScanLineBytes * destinationBounds.Height;
        if ((sourceBuffer.Length < (componentScanLineBytes * sourceBounds.Height))
            || (destinationBuffer.Length < destinationLength))
        {
            throw new ArgumentException(StringTable.GetString(1522885178));
        }

        // Only the overlap of the two rectangles is copied, and if they do not overlap, no rows
        // are copied.
        var fragmentBounds = Rectangle.Intersect(sourceBounds, destinationBounds);
        var bytesNum = fragmentBounds.Width * components;
        for (var y = fragmentBounds.Y; y < fragmentBounds.Bottom; y++)
        {
            // The offset is made from the row within the source bounds times the stride, plus the
            // column offset times the components per pixel.
            var sourceStart = ((y - sourceBounds.Y) * componentScanLineBytes) + ((fragmentBounds.X - sourceBounds.X) * components);
            sourceBuffer.Position = sourceStart;
            var destinationStart = ((y - destinationBounds.Y) * destinationComponentLine) + ((fragmentBounds.X - destinationBounds.X) * components);
            sourceBuffer.BY10s4RgKHGjb(destinationBuffer, destinationStart, bytesNum);
        }
    }

    /// <summary>
    /// Copies the fragment from source buffer to destination buffer. 
    /// </summary>
    /// <param name="sourceBuffer">The source buffer.</param>
    /// <param name="sourceBounds">The bounds of copying fragment in source buffer in pixels.</param>
    /// <param name="destinationBuffer">The destination buffer.</param>
    /// <param name="destinationBounds">The bounds of copying fragment in destination buffer in pixels.</param>
    /// <returns>Returns the copying fragment in pixels.</returns>
    /// <exception cref="System.ArgumentNullException">Buffers.</exception>
    /// <exception cref="System.ArgumentException">Invalid buffers length.</exception>
    public static Rectangle CopyRegion<T>(T[] sourceBuffer, Rectangle sourceBounds, T[] destinationBuffer, Rectangle destinationBounds)
    {
        return CopyRegion((Array)sourceBuffer, sourceBounds, (Array)destinationBuffer, destinationBounds);
    }

    /// <summary>
    /// Copies the fragment from source buffer to destination buffer. 
    /// </summary>
    /// <param name="sourceBuffer">The source buffer.</param>
    /// <param name="sourceBounds">The bounds of copying fragment in source buffer in pixels.</param>
    /// <param name="destinationBuffer">The destination buffer.</param>
    /// <param name="destinationBounds">The bounds of copying fragment in destination buffer in pixels.</param>
    /// <returns>Returns the copying fragment in pixels.</returns>
    /// <exception cref="System.ArgumentNullException">Buffers.</exception>
    /// <exception cref="System.ArgumentException">Invalid buffers length.</exception>
    public static Rectangle CopyRegion(Array sourceBuffer, Rectangle sourceBounds, Array destinationBuffer, Rectangle destinationBounds)
    {
        if (sourceBuffer == null || destinationBuffer == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522885368));
        }

        // validate buffers
        if (sourceBuffer.Length < (sourceBounds.Width * sourceBounds.Height)
            || destinationBuffer.Length < (destinationBounds.Width * destinationBounds.Height))
        {
            throw new ArgumentException(StringTable.GetString(1522885178));
        }

        // The bounds share one coordinate space, and the result is the part that was actually
        // copied, which is empty if they do not overlap.
        var result = Rectangle.Intersect(sourceBounds, destinationBounds);
        for (var y = result.Y; y < result.Bottom; y++)
        {
            // For example, source bounds (0,0,10,5) and an overlap starting at (2,1) give a start
            // index of 1*10+2=12.
            var sourceStart = ((y - sourceBounds.Y) * sourceBounds.Width) + (result.X - sourceBounds.X);
            var destinationStart = ((y - destinationBounds.Y) * destinationBounds.Width) + (result.X - destinationBounds.X);
            Array.Copy(sourceBuffer, sourceStart, destinationBuffer, destinationStart, result.Width);
        }

        return result;
    }

    /// <summary>
    /// Copies the specified source.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="destination">The destination.</param>
    /// <typeparam name="T"></typeparam>
    [SingleUse]
    public static void CopyJagged<T>(T[][] source, T[][] destination)
    {
        // validate bounds
        ArrayHelper2.ValidateArray(destination, 0, source.Length);
        for (var i = 0; i < source.Length; i++)
        {
            var components = source[i];
            // Each destination row must be at least as long as its source row, or Array.Copy
            // throws.
            Array.Copy(components, destination[i], components.Length);
        }
    }

    /// <summary>
    /// Checks whether two arrays hold equal data.
    /// </summary>
    /// <param name="first">The first array to compare to second one.</param>
    /// <param name="second">The second array to compare to first one.</param>
    /// <returns><c>true</c> if the two specified arrays have equal data; otherwise, <c>false</c>.</returns>
    public static bool ArrayEquals(byte[] first, byte[] second)
    {
        // A null array is treated as empty, so a null array and a zero-length array compare equal.
        var firstLength = (first == null) ? 0 : first.Length;
        var secondLength = (second == null) ? 0 : second.Length;
        if (firstLength == secondLength)
        {
            if (firstLength > 0 && secondLength > 0)
            {
                for (var y = 0; y < firstLength; y++)
                {
                    if (first[y] != second[y])
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Checks whether two arrays hold equal data.
    /// </summary>
    /// <param name="first">The first array to compare to second one.</param>
    /// <param name="second">The second array to compare to first one.</param>
    /// <returns><c>true</c> if the two specified arrays have equal data; otherwise, <c>false</c>.</returns>
    public static bool ArrayEquals(float[] first, float[] second)
    {
        // A null array is treated as empty, so a null array and a zero-length array compare equal.
        var firstLength = (first == null) ? 0 : first.Length;
        var secondLength = (second == null) ? 0 : second.Length;
        if (firstLength == secondLength)
        {
            if (firstLength > 0 && secondLength > 0)
            {
                for (var y = 0; y < firstLength; y++)
                {
                    // Uses float ==, so NaN never matches, even against itself, and 0.0 and -0.0
                    // compare equal.
                    if (first[y] != second[y])
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Checks whether two arrays hold equal data.
    /// </summary>
    /// <param name="first">The first array to compare to second one.</param>
    /// <param name="second">The second array to compare to first one.</param>
    /// <returns><c>true</c> if the two specified arrays have equal data; otherwise, <c>false</c>.</returns>
    public static bool ArrayEquals(Color[] first, Color[] second)
    {
        // A null array is treated as empty, so a null array and a zero-length array compare equal.
        var firstLength = (first == null) ? 0 : first.Length;
        var secondLength = (second == null) ? 0 : second.Length;
        if (firstLength == secondLength)
        {
            if (firstLength > 0 && secondLength > 0)
            {
                for (var y = 0; y < firstLength; y++)
                {
                    if (!(first[y] == second[y]))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        return false;
    }



    /// <summary>
    /// Checks whether two arrays hold equal data.
    /// </summary>
    /// <param name="first">The first array to compare to second one.</param>
    /// <param name="second">The second array to compare to first one.</param>
    /// <returns><c>true</c> if the two specified arrays have equal data; otherwise, <c>false</c>.</returns>
    public static bool ArrayEquals<T>(T[] first, T[] second)
    {
        // If both x and y are null, they're equal.
        if (first == second)
        {
            return true;
        }

        // If one is null, but not both, return false.
        if (first == null || second == null)
        {
            return false;
        }

        // Compare contents
        if (first.Length != second.Length)
        {
            return false;
        }

        // Uses the default equality comparer, so elements are compared with their type's Equals.
        var defaultComparer = EqualityComparer<T>.Default;
        for (var i = 0; i < first.Length; i++)
        {
            if (!defaultComparer.Equals(first[i], second[i]))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Checks whether two lists hold equal data.
    /// </summary>
    /// <param name="first">The first list to compare to second one.</param>
    /// <param name="second">The second list to compare to first one.</param>
    /// <returns><c>true</c> if the two specified lists have equal data; otherwise, <c>false</c>.</returns>
    public static bool ArrayEquals<T>(IList<T> first, IList<T> second)
    {
        // If both x and y are null, they're equal.
        if (first == second)
        {
            return true;
        }

        // If one is null, but not both, return false.
        if (first == null || second == null)
        {
            return false;
        }

        // Compare contents
        if (first.Count != second.Count)
        {
            return false;
        }

        var defaultComparer = EqualityComparer<T>.Default;
        for (var i = 0; i < first.Count; i++)
        {
            if (!defaultComparer.Equals(first[i], second[i]))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Compare specified find areas of the buffer.
    /// </summary>
    /// <typeparam name="T">
    /// The type of buffer to compare.
    /// </typeparam>
    /// <param name="buffer">
    /// The buffer to compare.
    /// </param>
    /// <param name="firstOffset">
    /// The first area of buffer to compare.
    /// </param>
    /// <param name="secondOffset">
    /// The second area of buffer to compare.
    /// </param>
    /// <param name="count">
    /// The length of buffer to compare.
    /// </param>
    /// <returns>
    /// The result of comparation equals or not.
    /// </returns>
    /// <exception cref="ArgumentNullException">
    /// The buffer is null.
    /// </exception>
    /// <exception cref="ArgumentOutOfRangeException">
    /// The first area is out of rage of buffer
    /// or the second area is out of buffer or
    /// the count of elements to compere is out of buffer.
    /// </exception>
    public static bool RangesEqual<T>(T[] buffer, int firstOffset, int secondOffset, int count)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522885357));
        }

        // Each offset must point inside the buffer before count is checked against the end.
        if (firstOffset >= buffer.Length || firstOffset < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522885334));
        }

        if (secondOffset >= buffer.Length || secondOffset < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522885299));
        }

        // A count of zero or less is rejected rather than treated as trivially equal.
        if (count <= 0 || firstOffset + count > buffer.Length || secondOffset + count > buffer.Length)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522885279));
        }

        // Identical offsets return true without comparing, once the range checks above have
        // passed.
        if (firstOffset == secondOffset)
        {
            return true;
        }

        for (var i = 0; i < count; i++)
        {
            // Uses the element's Equals, so null elements of a reference type throw
            // NullReferenceException.
            if (!buffer[firstOffset + i].Equals(buffer[secondOffset + i]))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>Validates buffer bounds.</summary>
    /// <param name="buffer">The buffer.</param>
    /// <param name="startPos">The start pos.</param>
    /// <param name="count">The count.</param>
    /// <exception cref="System.ArgumentNullException">buffer</exception>
    /// <exception cref="System.ArgumentOutOfRangeException">
    /// startPos
    /// or
    /// count
    /// </exception>
    public static void ValidateArray(Array buffer, int startPos, int count)
    {
        ValidateArray(buffer, startPos, count, StringTable.GetString(1522878711), StringTable.GetString(1522900338), StringTable.GetString(1522890179));
    }

    /// <summary>Validates buffer bounds.</summary>
    /// <param name="buffer">The buffer.</param>
    /// <param name="startPos">The start pos.</param>
    /// <param name="count">The count.</param>
    /// <param name="bufferName">Name of the buffer</param>
    /// <param name="posName">Name of the start position</param>
    /// <param name="countName">Name of the count</param>
    /// <exception cref="System.ArgumentNullException">buffer</exception>
    /// <exception cref="System.ArgumentOutOfRangeException">
    /// startPos
    /// or
    /// count
    /// </exception>
    public static void ValidateArray(Array buffer, int startPos, int count, string bufferName, string posName, string countName)
    {
        ValidateNotNull(buffer, bufferName);
        ValidateNonNegative(count, countName);
        ValidateNonNegative(startPos, posName);
        // startPos 0 is allowed on an empty buffer, so an empty buffer with count 0 passes.
        if (buffer.Length <= startPos && startPos != 0)
        {
            throw new ArgumentOutOfRangeException(posName, StringTable.GetString(1522900321));
        }

        // startPos + count is computed in int, so very large values can overflow and get past this
        // check.
        if (buffer.Length < (startPos + count))
        {
            throw new ArgumentOutOfRangeException(countName, StringTable.GetString(1522900271));
        }
    }

    /// <summary>Throws if negative argument.</summary>
    /// <param name="parameter">The parameter.</param>
    /// <param name="parameterName">Name of the parameter.</param>
    /// <exception cref="System.ArgumentOutOfRangeException">If argument is negative.</exception>
    public static void ValidateNonNegative(int parameter, string parameterName)
    {
        if (parameter < 0)
        {
            throw new ArgumentOutOfRangeException(parameterName, StringTable.GetString(1522900459));
        }
    }

    /// <summary>Throws if negative argument.</summary>
    /// <param name="parameter">The parameter.</param>
    /// <param name="parameterName">Name of the parameter.</param>
    /// <exception cref="System.ArgumentOutOfRangeException">If argument is negative.</exception>
    public static void ValidateNonNegative(long parameter, string parameterName)
    {
        if (parameter < 0)
        {
            throw new ArgumentOutOfRangeException(parameterName, StringTable.GetString(1522900459));
        }
    }

    /// <summary>Throws if null argument.</summary>
    /// <param name="parameter">The parameter.</param>
    /// <param name="parameterName">Name of the parameter.</param>
    /// <exception cref="System.ArgumentNullException">The parameter is null.</exception>
    public static void ValidateNotNull(Array parameter, string parameterName)
    {
        if (parameter == null)
        {
            throw new ArgumentNullException(parameterName);
        }
    }

    /// <summary>
    /// Clones the specified source buffer.
    /// </summary>
    /// <param name="source">The source buffer.</param>
    /// <returns>Returns the cloned buffer instance.</returns>
    public static byte[] CloneBytes(byte[] source)
    {
        byte[] destination = null;
        // A null source returns null instead of throwing, and the same holds for every Clone
        // overload below.
        if (source != null)
        {
            destination = new byte[source.Length];
            Buffer.BlockCopy(source, 0, destination, 0, source.Length);
        }

        return destination;
    }

    /// <summary>
    /// Clones the specified source buffer.
    /// </summary>
    /// <param name="source">The source buffer.</param>
    /// <returns>Returns the cloned buffer instance.</returns>
    public static short[] CloneInt16s(short[] source)
    {
        short[] destination = null;
        if (source != null)
        {
            destination = new short[source.Length];
            // BlockCopy counts in bytes, so the length is scaled by the element size; for example,
            // 3 shorts are 6 bytes.
            Buffer.BlockCopy(source, 0, destination, 0, source.Length * sizeof(short));
        }

        return destination;
    }

    /// <summary>
    /// Clones the specified source buffer.
    /// </summary>
    /// <param name="source">The source buffer.</param>
    /// <returns>Returns the cloned buffer instance.</returns>
    public static ushort[] CloneUInt16s(ushort[] source)
    {
        ushort[] destination = null;
        if (source != null)
        {
            destination = new ushort[source.Length];
            Buffer.BlockCopy(source, 0, destination, 0, source.Length * sizeof(ushort));
        }

        return destination;
    }

    /// <summary>
    /// Clones the specified source buffer.
    /// </summary>
    /// <param name="source">The source buffer.</param>
    /// <returns>Returns the cloned buffer instance.</returns>
    public static int[] CloneInt32s(int[] source)
    {
        int[] destination = null;
        if (source != null)
        {
            destination = new int[source.Length];
            Buffer.BlockCopy(source, 0, destination, 0, source.Length * sizeof(int));
        }

        return destination;
    }

    /// <summary>
    /// Clones the specified source buffer.
    /// </summary>
    /// <param name="source">The source buffer.</param>
    /// <returns>Returns the cloned buffer instance.</returns>
    public static uint[] CloneUInt32s(uint[] source)
    {
        uint[] destination = null;
        if (source != null)
        {
            destination = new uint[source.Length];
            // sizeof(int) is the same as sizeof(uint), so the byte count is still correct.
            Buffer.BlockCopy(source, 0, destination, 0, source.Length * sizeof(int));
        }

        return destination;
    }

    /// <summary>
    /// Clones the specified source buffer.
    /// </summary>
    /// <param name="source">The source buffer.</param>
    /// <returns>Returns the cloned buffer instance.</returns>
    public static sbyte[] CloneSBytes(sbyte[] source)
    {
        sbyte[] destination = null;
        if (source != null)
        {
            destination = new sbyte[source.Length];
            Buffer.BlockCopy(source, 0, destination, 0, source.Length);
        }

        return destination;
    }

    /// <summary>
    /// Clones the specified source buffer.
    /// </summary>
    /// <param name="source">The source buffer.</param>
    /// <returns>Returns the cloned buffer instance.</returns>
    public static float[] CloneSingles(float[] source)
    {
        float[] destination = null;
        if (source != null)
        {
            destination = new float[source.Length];
            Buffer.BlockCopy(source, 0, destination, 0, source.Length * sizeof(float));
        }

        return destination;
    }

    /// <summary>
    /// Clones the specified source buffer.
    /// </summary>
    /// <param name="source">The source buffer.</param>
    /// <returns>Returns the cloned buffer instance.</returns>
    public static double[] CloneDoubles(double[] source)
    {
        double[] destination = null;
        if (source != null)
        {
            destination = new double[source.Length];
            Buffer.BlockCopy(source, 0, destination, 0, source.Length * sizeof(double));
        }

        return destination;
    }

    /// <summary>
    /// The clone.
    /// </summary>
    /// <param name="source">
    /// The source.
    /// </param>
    /// <param name="destination">
    /// The destination.
    /// </param>
    /// <param name="count">
    /// The count.
    /// </param>
    public static unsafe void CopyDoubles(double* source, double* destination, int count)
    {
        // A null source does nothing and does not throw; the destination is not checked, and count
        // is trusted.
        if ((IntPtr)source != IntPtr.Zero)
        {
            for (var i = 0; i < count; i++)
            {
                *destination++ = *source++;
            }
        }
    }

    /// <summary>
    /// Gets the copy.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="payload">The payload.</param>
    /// <param name="startPos">The start position to copy data.</param>
    /// <param name="length">The element count to copy.</param>
    /// <returns>The copied buffer.</returns>
    public static T[] Slice<T>(T[] payload, int startPos, int length)
    {
        if (payload == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522900407));
        }

        // An empty payload always fails this check, because no startPos can be below length 0.
        if (startPos >= payload.Length || startPos < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522900408));
        }

        // A length of zero is rejected, so this never returns an empty array.
        if (length <= 0 || (startPos + length) > payload.Length)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522885279));
        }

        var result = new T[length];
        Array.Copy(payload, startPos, result, 0, result.Length);
        return result;
    }

    internal static byte[] HexToBytes(string hex)
    {
        // An odd-length string drops its last character, for example "ABC" gives one byte, 0xAB.
        var length = hex.Length / 2;
        var res = new byte[length];
        for (var k = 0; k < length; k++)
        {
            res[k] = Convert.ToByte(hex.Substring(k * 2, 2), 16);
        }

        return res;
    }

    internal static int[] HexToInts(string hex, int unitLength)
    {
        // Trailing characters that do not fill a whole unit are ignored.
        var length = hex.Length / unitLength;
        var res = new int[length];
        for (var k = 0; k < length; k++)
        {
            // Convert.ToInt32 with base 16 reads 8 hex digits as two's complement, so "FFFFFFFF"
            // gives -1.
            res[k] = Convert.ToInt32(hex.Substring(k * unitLength, unitLength), 16);
        }

        return res;
    }

    /// <summary>
    /// The search.
    /// </summary>
    /// <param name="buffer">
    /// The buffer.
    /// </param>
    /// <param name="bufferLength">
    /// The buffer Length.
    /// </param>
    /// <param name="pattern">
    /// The pattern.
    /// </param>
    /// <returns>
    /// The result.
    /// </returns>
    public static bool ContainsSequence(byte[] buffer, int bufferLength, byte[] pattern)
    {
        if (pattern == null || buffer == null)
        {
            return false;
        }
        else
        {
            // An empty pattern never matches, and only the first bufferLength bytes are searched.
            if (pattern.Length == 0 || bufferLength < pattern.Length)
            {
                return false;
            }
            else
            {
                for (var i = 0; i <= bufferLength - pattern.Length; i++)
                {
                    var j = 0;
                    for (; j < pattern.Length; j++)
                    {
                        if (buffer[i + j] != pattern[j])
                        {
                            break;
                        }
                    }

                    if (j == pattern.Length)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
