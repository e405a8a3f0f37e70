using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using SelneNo;

[Marker]
internal static class ArrayHelper
{
    /// <summary> Sets all values in a range of an array to the provided value. </summary> <typeparam name="T">The element type of the array to fill.</typeparam> <param name="array">The array to fill.</param> <param name="value">The value to be set for each element of the range.</param><param name="startIndex">Array start index.</param> <param name="endIndex">Array end index.</param>
    public static void FillRange<T>(T[] array, T value, int startIndex, int endIndex)
    {
        for (var i = startIndex; i < endIndex; i++)
        {
            array[i] = value;
        }
    }

    /// <summary>The enumerator begins on array data end ends with last array element.</summary>
    /// <param name="array">The array data to get data from.</param>
    /// <param name="offset">Elements start offset.</param>
    /// <param name="elementsCount">Elements count to begin from offset parameter position</param>
    /// <param name="chunkSize">Chunk size in bytes. It must be more or equal to element size.</param>
    /// <returns>Enumerator for bytes.</returns>
    public static IEnumerable<ArraySegment<byte>> EnumerateSegments(Array array, int offset, int elementsCount, int chunkSize)
    {
        // Byte arrays are returned as a single segment over the caller's array, with no copy and
        // no chunking. Here offset and elementsCount are byte counts, and chunkSize is ignored.
        if (array is byte[] bytes)
        {
            yield return new ArraySegment<byte>(bytes, offset, elementsCount);
            yield break;
        }
        var elementSize = GetElementSize(array.GetType().GetElementType());
        var dataSize = elementsCount * elementSize;
        // The buffer is never larger than the data, so small ranges do not allocate a full chunk.
        // With elementsCount 0 the buffer is empty and nothing is yielded.
        var bufSize = Math.Min(chunkSize, dataSize);
        var byteArrayBuffer = new byte[bufSize];
        // Offsets are converted to bytes because Buffer.BlockCopy works in bytes, not elements. It
        // only accepts arrays of primitive types.
        var dataOffset = offset * elementSize;
        var endDataOffset = dataOffset + dataSize;
        while (dataOffset < endDataOffset)
        {
            // The last chunk may be shorter than the buffer. For example, 10 ints with a chunkSize
            // of 16 give 40 bytes, yielded as 16, 16 and 8.
            var chunkLength = Math.Min(bufSize, endDataOffset - dataOffset);
            Buffer.BlockCopy(array, dataOffset, byteArrayBuffer, 0, chunkLength);
            dataOffset += chunkLength;
            // Every segment shares one buffer, which the next iteration overwrites. A consumer
            // must use or copy each segment before asking for the next one.
            yield return new ArraySegment<byte>(byteArrayBuffer, 0, chunkLength);
        }
    }

    /// <summary>
    /// Gets unmanaged structure size.
    /// </summary>
    /// <param name="type">Unmanaged structure.</param>
    /// <returns>Size of structure.</returns>
    public static int GetElementSize(Type type)
    {
        // Reference types take the pointer size. char, bool and decimal are handled separately
        // because Marshal.SizeOf reports their marshaled size, which differs from their size in a
        // managed array.
        return !type.IsValueType ? IntPtr.Size : type == typeof(char) ? 2 : type == typeof(bool) ? 1 : type == typeof(decimal) ? 16 : Marshal.SizeOf(type);
    }

	/// <summary>
	/// Clears all elements of the array.
	/// </summary>
	/// <typeparam name="T">The type of array elements.</typeparam>
	/// <param name="array">The array to clear.</param>
	/// <returns>The same array with all elements cleared.</returns>
	public static T[] ZeroArray<T>(T[] array) where T : struct
	{
		ZeroRange(array, 0, array.Length);
		return array;
	}

    /// <summary>Clears array by setting all values in array to zero.</summary>
    /// <typeparam name="T">The type of array elements.</typeparam>
    /// <param name="array">An array containing values</param>
    /// <param name="index">Element index to clear from begin of content.</param>
    /// <param name="count">Count of the elements to clear. </param>
	public static void ZeroRange<T>(T[] array, int index, int count) where T : struct
    {
        Array.Clear(array, index, count);
    }

    /// <summary>
    /// Copies blocks of data compatible with pixel conversion.
    /// </summary>
    /// <param name="imgPixels">Values of pixels.</param>
    /// <param name="imgPixelsRect">Target values blocks to copy into</param>
    /// <param name="arbPixels">Values of pixels.</param>
    /// <param name="arbPixelsRect">Part of source copied to target with offset</param>
    /// <param name="pixelBytesSize">Size of the pixel bytes in bytes.</param>
    /// <exception cref="ArgumentNullException">Throws if one of values is null.</exception>
    /// <exception cref="ArgumentException">Throws if value has incompatible size-length.</exception>
    public static void CopyRectToStream(ImageMath imgPixels, Rectangle imgPixelsRect, byte[] arbPixels,
        Rectangle arbPixelsRect, long pixelBytesSize)
    {
        if (imgPixels == null || arbPixels == null)
            throw new ArgumentNullException(imgPixels == null ? nameof(imgPixels) : nameof(arbPixels));

        // Both row sizes go through GetValueBlockSizeBytes, so a row is padded up to a whole value
        // block before it is used as a stride.
        var valueBlockSize = ImageMath.GetValueBlockSizeBytes(imgPixelsRect.Width * pixelBytesSize);
        var imgPixelsSourcePositionIncrement = valueBlockSize * 8L;

        var imgPixelsPositionIncrement = ImageMath.GetValueBlockSizeBytes(arbPixelsRect.Width * pixelBytesSize);
        var imgPixelsTargetPositionIncrement = imgPixelsPositionIncrement * 8L;

        var arbTargetPositionIncrement = imgPixelsPositionIncrement * arbPixelsRect.Height;

        // The stream must hold a full padded stride for every source row, and the byte array must
        // hold one padded row per target row.
        if (imgPixels.Length < (imgPixelsSourcePositionIncrement * imgPixelsRect.Height) || arbPixels.Length < arbTargetPositionIncrement)
            throw new ArgumentException($"{nameof(imgPixels)} or {nameof(arbPixels)} has incompatible size values.");

        // The byte count per row comes from the intersection width, so only the overlapping
        // columns are copied. When the rectangles do not overlap, the width is zero and the loop
        // below does not run.
        var copySectionSize = pixelBytesSize * Rectangle.Intersect(imgPixelsRect, arbPixelsRect).Width;
        var sourceRect = Rectangle.Intersect(imgPixelsRect, arbPixelsRect);

        for (var dataYIndex = sourceRect.Y; dataYIndex < sourceRect.Bottom; dataYIndex++)
        {
            // Row stride in the pixel stream is the block-rounded source row size times 8, so each
            // row starts at a block boundary, not at the end of the previous row. For example,
            // with a block size of 16 bytes the stride is 128.
            var putSourcePosition = (dataYIndex - imgPixelsRect.Y) * imgPixelsSourcePositionIncrement + (sourceRect.X - imgPixelsRect.X) * pixelBytesSize;
            imgPixels.Position = putSourcePosition;

            // The target row also uses the block-rounded width of arbPixelsRect times 8. The
            // length check above only compares arbPixels against the unscaled size, the rounded
            // width times the height.
            var putTargetPosition = (dataYIndex - arbPixelsRect.Y) * imgPixelsTargetPositionIncrement + (sourceRect.X - arbPixelsRect.X) * pixelBytesSize;
            imgPixels.PutBytes(arbPixels, putTargetPosition, copySectionSize);
        }
    }

	/// <summary>
	/// Copies a part of pixels correlated as source area rectangle and target area rectangle.
	/// </summary>
	/// <typeparam name="T">Type of array values as pixels.</typeparam>
	/// <param name="imgPixels">Values of pixels.</param>
	/// <param name="imgPixelsRect">Target values blocks to copy into</param>
	/// <param name="arbPixels">Values of pixels.</param>
	/// <param name="arbPixelsRect">Part of source copied to target with offset</param>
	/// <exception cref="ArgumentNullException">Throws if one of values is null.</exception>
	/// <exception cref="ArgumentException">Throws if value has incompatible size-length.</exception>
	public static Rectangle CopyRect<T>(T[] imgPixels, Rectangle imgPixelsRect, T[] arbPixels,
		Rectangle arbPixelsRect)
	{
		return CopyRect((Array)imgPixels, imgPixelsRect, arbPixels, arbPixelsRect);
	}

	/// <summary>
	/// Copies a part of pixels correlated as source area rectangle and target area rectangle.
	/// </summary>
	/// <param name="imgPixels">Values of pixels.</param>
	/// <param name="imgPixelsRect">Target values blocks to copy into</param>
	/// <param name="arbPixels">Values of pixels.</param>
	/// <param name="arbPixelsRect">Part of source copied to target with offset</param>
	/// <exception cref="ArgumentNullException">Throws if one of values is null.</exception>
	/// <exception cref="ArgumentException">Throws if value has incompatible size-length.</exception>
	public static Rectangle CopyRect(Array imgPixels, Rectangle imgPixelsRect, Array arbPixels,
		Rectangle arbPixelsRect)
	{
		if (imgPixels == null || arbPixels == null)
			throw new ArgumentNullException(nameof(imgPixels));

		// This checks only that each array covers its own rectangle's area. Rows are packed with a
		// stride equal to the rectangle width, with no padding.
		if (imgPixels.Length < (imgPixelsRect.Width * imgPixelsRect.Height) || arbPixels.Length < (arbPixelsRect.Width * arbPixelsRect.Height))
			throw new ArgumentException($"{nameof(imgPixels)} or {nameof(arbPixels)} has incompatible size values.");

		// Only the region common to both rectangles is copied, and that region is returned to the
		// caller. An empty intersection copies nothing.
		var overlap = Rectangle.Intersect(imgPixelsRect, arbPixelsRect);
		for (var dataYIndex = overlap.Y; dataYIndex < overlap.Bottom; dataYIndex++)
		{
			// Both positions are computed relative to each rectangle's own origin, so the two
			// buffers can cover different areas of the same coordinate space.
			var putSourcePosition = (dataYIndex - imgPixelsRect.Y) * imgPixelsRect.Width + (overlap.X - imgPixelsRect.X);
			var putTargetPosition = (dataYIndex - arbPixelsRect.Y) * arbPixelsRect.Width + (overlap.X - arbPixelsRect.X);
			Array.Copy(imgPixels, putSourcePosition, arbPixels, putTargetPosition, overlap.Width);
		}

		return overlap;
	}

    /// <summary>
    /// Copies a two dimensional array to another. Both arrays should have the same dimensions
    /// </summary>
    /// <typeparam name="T">The element type of the two-dimensional arrays</typeparam>
    /// <param name="src">The source two-dimensional array</param>
    /// <param name="dest">The destination two-dimensional array</param>
    [Marker]
    public static void CopyJaggedArray<T>(T[][] src,T[][] dest)
    {
        // dest must have at least as many rows as src. Each row of dest must be at least as long
        // as the matching row of src, or Array.Copy throws.
        ValidateArrayRange(dest, 0, src.Length);
        for (var i = 0; i < src.Length; ++i)
        {
            Array.Copy(src[i], dest[i], src[i].Length);
        }
    }

    /// <summary>
    /// Defines whether two byte arrays are equal to each other
    /// </summary>
    /// <param name="arr1">The first byte array to compare</param>
    /// <param name="arr2">The second byte array to compare</param>
    /// <returns>Result of comparing operation</returns>
    public static bool AreEqual(byte[] arr1, byte[] arr2)
    {
        // A null array counts as length zero, so null and an empty array compare as equal. The
        // typed overloads for float and Color below do the same.
        var count1 = arr1?.Length ?? 0;
        var count2 = arr2?.Length ?? 0;
        if (count1 == count2)
        {
            if (count1 > 0 && count2 > 0)
                for (var i = 0; i < count1; i++)
                    if (arr1[i] != arr2[i])
                        return false;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Defines whether two float arrays are equal to each other
    /// </summary>
    /// <param name="arr1">The first float array to compare</param>
    /// <param name="arr2">The second float array to compare</param>
    /// <returns>Result of comparing operation</returns>
    public static bool AreEqual(float[] arr1, float[] arr2)
    {
        // Floats are compared with !=, so NaN never equals NaN, while 0.0 and -0.0 compare as
        // equal.
        var count1 = arr1?.Length ?? 0;
        var count2 = arr2?.Length ?? 0;
        if (count1 == count2)
        {
            if (count1 > 0 && count2 > 0)
                for (var i = 0; i < count1; i++)
                    if (arr1[i] != arr2[i])
                        return false;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Defines whether two color arrays are equal to each other
    /// </summary>
    /// <param name="arr1">The first color array to compare</param>
    /// <param name="arr2">The second color array to compare</param>
    /// <returns>Result of comparing operation</returns>
    public static bool AreEqual(Color[] arr1, Color[] arr2)
    {
        var count1 = arr1?.Length ?? 0;
        var count2 = arr2?.Length ?? 0;
        if (count1 == count2)
        {
            if (count1 > 0 && count2 > 0)
                for (var i = 0; i < count1; i++)
                    if (!(arr1[i] == arr2[i]))
                        return false;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Defines whether two Array&lt;T&gt; instances are equals (elementwise) 
    /// </summary>
    /// <typeparam name="T">Array content type</typeparam>
    /// <param name="left">The first array to compare</param>
    /// <param name="right">The second array to compare</param>
    /// <returns>Result of comparing operation</returns>
    public static bool AreEqual<T>(T[] left, T[] right)
    {
        // Unlike the typed overloads, this version treats null as different from an empty array.
        if (ReferenceEquals(left, right))
            return true;

        if (left == null || right == null)
            return false;

        if (left.Length != right.Length)
            return false;

        var equalityComparer = EqualityComparer<T>.Default;

        for (var i = 0; i < left.Length; i++)
            if (!equalityComparer.Equals(left[i], right[i]))
                return false;

        return true;
    }

    /// <summary>
    /// Defines whether two IList&lt;T&gt; instances are equals (elementwise) 
    /// </summary>
    /// <typeparam name="T">List content type</typeparam>
    /// <param name="left">The first list to compare</param>
    /// <param name="right">The second list to compare</param>
    /// <returns>Result of comparing operation</returns>
    public static bool AreEqual<T>(IList<T> left, IList<T> right)
    {
        if (ReferenceEquals(left, right))
            return true;

        if (left == null || right == null)
            return false;

        if (left.Count != right.Count)
            return false;

        var equalityComparer = EqualityComparer<T>.Default;

        for (var i = 0; i < left.Count; i++)
            if (!equalityComparer.Equals(left[i], right[i]))
                return false;

        return true;
    }

    /// <summary>
    /// Comparing the elements equality in array
    /// </summary>
    /// <typeparam name="T">Type to compare</typeparam>
    /// <param name="array">Array to compare</param>
    /// <param name="firstIndex">Index of first element</param>
    /// <param name="secondIndex">Index of second element</param>
    /// <param name="count">Count of elements to compare</param>
    /// <returns>Returns true if elements equal otherwise false</returns>
    public static bool AreRangesEqual<T>(T[] array, int firstIndex, int secondIndex, int count)
    {
        if (array == null)
        {
            throw new ArgumentNullException(nameof(array));
        }

        if (firstIndex >= array.Length || firstIndex < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(firstIndex));
        }

        if (secondIndex >= array.Length || secondIndex < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(secondIndex));
        }

        // count must be at least 1, and both ranges must fit inside the array. The ranges may
        // overlap.
        if (count <= 0 || firstIndex + count > array.Length || secondIndex + count > array.Length)
        {
            throw new ArgumentOutOfRangeException(nameof(count));
        }

        // Identical start indexes are equal by definition, so the loop is skipped.
        if (firstIndex == secondIndex)
        {
            return true;
        }

        for (int i = 0; i < count; i++)
        {
            if (!array[firstIndex + i].Equals(array[secondIndex + i]))
            {
                return false;
            }
        }

        return true;
    }

	/// <summary>
	/// Validates that a range of elements lies within the array.
	/// </summary>
	/// <param name="srcArray">Source array to check.</param>
	/// <param name="start">The offset of values in source array to begin.</param>
	/// <param name="count">Size of the number of elements.</param>
	public static void ValidateArrayRange(
		Array srcArray,
		int start,
		int count)
	{
		ValidateArrayRange(srcArray, start, count, nameof(srcArray), nameof(start), nameof(count));
	}

	/// <summary>
	/// Validates that a range of elements lies within the array.
	/// </summary>
	/// <param name="srcArray">Source array to check.</param>
	/// <param name="start">The offset of values in source array to begin.</param>
	/// <param name="count">Size of the number of elements.</param>
	/// <param name="srcArrayParamName">Parameter name of source array.</param>
	/// <param name="startParamName">Parameter name of the offset of values in source array to begin.</param>
	/// <param name="countParamName">Parameter of the size of the number of elements.</param>
	public static void ValidateArrayRange(
		Array srcArray,
		int start,
		int count,
		string srcArrayParamName,
		string startParamName,
		string countParamName)
	{
		ValidateNotNull(srcArray, srcArrayParamName);
		ValidateNonNegative(count, countParamName);
		ValidateNonNegative(start, startParamName);

		// A start equal to the length is allowed only for an empty array with start 0. For a
		// non-empty array, start == Length is rejected even when count is 0.
		if (srcArray.Length <= start && start != 0)
		{
			throw new ArgumentOutOfRangeException(startParamName, "Start position must be less than the size of array");
		}

		// For example, with a length of 10, start 8 and count 3 throw here because 8 + 3 > 10.
		if (srcArray.Length < start + count)
		{
			throw new ArgumentOutOfRangeException(countParamName, "The size of array must be greater than the start position plus number of elements");
		}
	}

	/// <summary>
	/// Validates if value is less than zero.
	/// </summary>
	/// <param name="value">The value.</param>
	/// <param name="paramName">Name of the parameter which <paramref name="value"/> belongs to.</param>
	public static void ValidateNonNegative(int value, string paramName)
	{
		if (value < 0)
		{
			throw new ArgumentOutOfRangeException(paramName, "Value cannot be negative");
		}
	}

	/// <summary>
	/// Validates if value is less than zero.
	/// </summary>
	/// <param name="value">The value.</param>
	/// <param name="paramName">Name of the parameter which <paramref name="value"/> belongs to.</param>
	public static void ValidateNonNegative(long value, string paramName)
	{
		if (value < 0)
		{
			throw new ArgumentOutOfRangeException(paramName, "Value cannot be negative");
		}
	}

	/// <summary>
	/// Validates if value is null.
	/// </summary>
	/// <param name="value">The value.</param>
	/// <param name="paramName">Name of the parameter which <paramref name="value"/> belongs to.</param>
	public static void ValidateNotNull(Array value, string paramName)
	{
		if (value == null)
		{
			throw new ArgumentNullException(paramName);
		}
	}

	/// <summary>
	/// Gets a copy of byte array that contains values of source array.
	/// </summary>
	/// <param name="arr">The array of bytes to copy.</param>
	/// <returns>Returns an array with new ready-to-work-with data.</returns>
	public static byte[] CloneBytes(byte[] arr)
	{
		// A null input gives null rather than an exception. An empty input gives a new empty
		// array.
		byte[] dest = null;
		if (arr != null)
		{
			dest = new byte[arr.Length];
			Buffer.BlockCopy(arr, 0, dest, 0, arr.Length);
		}

		return dest;
	}

	/// <summary>
	/// Gets a copy of Int16 array that contains values of source array.
	/// </summary>
	/// <param name="arr">The array of Int16 numbners to copy.</param>
	/// <returns>Returns an array with new ready-to-work-with data.</returns>
	public static short[] CloneInt16s(short[] arr)
	{
		short[] dest = null;
		if (arr != null)
		{
			dest = new short[arr.Length];
			// Buffer.BlockCopy takes a byte count, so the element count is multiplied by the
			// element size: 2 for 16-bit, 4 for 32-bit and float, 8 for double.
			Buffer.BlockCopy(arr, 0, dest, 0, arr.Length * 2);
		}

		return dest;
	}

	/// <summary>
	/// Gets a copy of UInt16 array that contains values of source array.
	/// </summary>
	/// <param name="arr">The array of Unsigned Int16 numbners to copy.</param>
	/// <returns>Returns an array with new ready-to-work-with data.</returns>
	public static ushort[] CloneUInt16s(ushort[] arr)
	{
		ushort[] dest = null;
		if (arr != null)
		{
			dest = new ushort[arr.Length];
			Buffer.BlockCopy(arr, 0, dest, 0, arr.Length * 2);
		}

		return dest;
	}

	/// <summary>
	/// Gets a copy of Int32 array that contains values of source array.
	/// </summary>
	/// <param name="arr">The array of Int32 numbners to copy.</param>
	/// <returns>Returns an array with new ready-to-work-with data.</returns>
	public static int[] CloneInt32s(int[] arr)
	{
		int[] dest = null;
		if (arr != null)
		{
			dest = new int[arr.Length];
			Buffer.BlockCopy(arr, 0, dest, 0, arr.Length * 4);
		}

		return dest;
	}

	/// <summary>
	/// Gets a copy of UInt32 array that contains values of source array.
	/// </summary>
	/// <param name="arr">The array of Unsigned Int32 numbners to copy.</param>
	/// <returns>Returns an array with new ready-to-work-with data.</returns>
	public static uint[] CloneUInt32s(uint[] arr)
	{
		uint[] dest = null;
		if (arr != null)
		{
			dest = new uint[arr.Length];
			Buffer.BlockCopy(arr, 0, dest, 0, arr.Length * 4);
		}

		return dest;
	}

	/// <summary>
	/// Gets a copy of SByte array that contains values of source array.
	/// </summary>
	/// <param name="arr">The array of Signed Bytes to copy.</param>
	/// <returns>Returns an array with new ready-to-work-with data.</returns>
	public static sbyte[] CloneSBytes(sbyte[] arr)
	{
		sbyte[] dest = null;
		if (arr != null)
		{
			dest = new sbyte[arr.Length];
			Buffer.BlockCopy(arr, 0, dest, 0, arr.Length);
		}

		return dest;
	}

	/// <summary>
	/// Gets a copy of Single array that contains values of source array.
	/// </summary>
	/// <param name="arr">The array of floating point numbers as Single to copy.</param>
	/// <returns>Returns an array with new ready-to-work-with data.</returns>
	public static float[] CloneSingles(float[] arr)
	{
		float[] dest = null;
		if (arr != null)
		{
			dest = new float[arr.Length];
			Buffer.BlockCopy(arr, 0, dest, 0, arr.Length * 4);
		}

		return dest;
	}

	/// <summary>
	/// Gets a copy of Double array that contains values of source array.
	/// </summary>
	/// <param name="arr">The array of floating point numbers as Double to copy.</param>
	/// <returns>Returns an array with new ready-to-work-with data.</returns>
	public static double[] CloneDoubles(double[] arr)
	{
		double[] dest = null;
		if (arr != null)
		{
			dest = new double[arr.Length];
			Buffer.BlockCopy(arr, 0, dest, 0, arr.Length * 8);
		}

		return dest;
	}

	/// <summary>
	/// Copies the values by shared pointers.
	/// </summary>
	/// <param name="firstPtr">The source pointer to copy.</param>
	/// <param name="secondPtr">The target pointer to copy into.</param>
	/// <param name="count">The number of values to copy.</param>
	public static unsafe void CopyDoubles(double* firstPtr, double* secondPtr, int count)
	{
		// Only a null source is checked. A null target is not tested, and count ≤ 0 copies
		// nothing.
		if (firstPtr != null)
		{
			for (var i = 0; i < count; i++)
			{
				*secondPtr++ = *firstPtr++;
			}
		}
	}

	/// <summary>
	/// Gets a copy of trimmed array that contains values by source array.
	/// </summary>
	/// <typeparam name="T">Type of array items.</typeparam>
	/// <param name="arr">The array to copy data from into trimmed array source.</param>
	/// <param name="index">The position in source array from begin.</param>
	/// <param name="count">The number of items to copy.</param>
	/// <returns>Returns an array with new ready-to-work-with data.</returns>
	public static T[] SubArray<T>(T[] arr, int index, int count)
	{
		if (arr == null)
		{
			// The message is passed where the parameter name is expected, so it shows up as
			// ParamName.
			throw new ArgumentNullException("Source array is null");
		}

		if (index >= arr.Length || index < 0)
		{
			throw new ArgumentOutOfRangeException("Start index is out of source array");
		}

		// An empty result is not allowed, because count must be positive and the index must be
		// inside the array. This means an empty source array always throws.
		if (count <= 0 || index + count > arr.Length)
		{
			throw new ArgumentOutOfRangeException("Elements count of source array is out of range");
		}

		var src = new T[count];
		Array.Copy(arr, index, src, 0, src.Length);
		return src;
	}

	/// <summary>
	/// Convert string of HEX data into an array of data.
	/// </summary>
	/// <param name="hex">The string with HEX numbers and signs.</param>
	/// <returns>New array with data from the string.</returns>
	internal static byte[] HexToBytes(string hex)
	{
		// An odd trailing character is dropped. For example, "ABC" gives one byte, 0xAB. Any
		// character that is not hex makes Convert throw FormatException.
		var len = hex.Length / 2;
		var bytes = new byte[len];

		for (var i = 0; i < len; ++i)
		{
			bytes[i] = System.Convert.ToByte(hex.Substring(i * 2, 2), 16);
		}

		return bytes;
	}

	/// <summary>
	/// Convert string of HEX data into an array of integers.
	/// </summary>
	/// <param name="hex">The string with HEX numbers and signs.</param>
	/// <param name="count">The length of sub string to sharp as one integer number.</param>
	/// <returns>New array with data from the string.</returns>
	internal static int[] HexToInt32s(string hex, int count)
	{
		// Each group of count characters becomes one integer, and leftover characters are ignored.
		// For example, "0001FF" with count 3 gives 0x000 and 0x1FF. count must be positive, and
		// groups longer than 8 digits overflow Int32.
		var len = hex.Length / count;
		var bytes = new int[len];

		for (var i = 0; i < len; ++i)
		{
			bytes[i] = System.Convert.ToInt32(hex.Substring(i * count, count), 16);
		}

		return bytes;
	}

    /// <summary>
    /// Defines whether the byte sequence occurs in the list before the given position.
    /// </summary>
    /// <param name="list">The list to search in.</param>
    /// <param name="pos">The position the sequence must end at or before.</param>
    /// <param name="sub">The sequence to search for.</param>
    /// <returns>Result of comparing operation</returns>
    public static bool ContainsSubsequence(byte[] list, int pos, byte[] sub)
    {
        int i;
        if (sub == null || list == null)
            return false;
        // pos is an exclusive end, so a match must fit entirely within list[0..pos). An empty sub
        // always gives false.
        if (sub.Length == 0 || (pos < sub.Length))
            return false;

        // The last start index tried is pos - sub.Length. list must hold at least pos elements, or
        // the indexing throws.
        for (i = 0; i <= pos - sub.Length; i++)
        {
            int j;

            for (j = 0; j < sub.Length; j++)
            {
                if (list[i + j] != sub[j])
                    break;
            }

            // The inner loop ran to the end only if every byte matched.
            if (j == sub.Length)
            {
                return true;
            }
        }

        return false;
    }
}
