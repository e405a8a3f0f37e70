/*
 * Allocates, copies and fills arrays and lists, with fallbacks for when memory runs short. The
 * byte and int allocators share the static memoryLimit: a positive limit turns any larger request
 * into a simulated OutOfMemoryException. Each failure shrinks the request, so the returned array
 * can be shorter than asked. AllocateList falls back to a SegmentedList, and ToArrayOrNull turns a
 * PixelBuffer8 back into a plain array.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using ZenviNor;

/// <summary>
/// Contains methods for arrays manipulating
/// </summary>
internal sealed partial class MemoryUtility
{
	 public const string ClassGuid = "fd9cb5ba-5b74-4c6f-93f3-1cce469f26f0";

	/// <summary>
	/// Zero or negative disables the limit; it is compared with the element count, which equals the
	/// byte count only in the byte allocator.
	/// </summary>
	private static int memoryLimit;
	
	public static
	/// <summary>
	/// Gets or sets the maximum size of the array in bytes.
	/// </summary>
	/// <value>
	/// Maximum size of the array in bytes.
	/// </value>
	int GetMemoryLimit()
	{
		return memoryLimit;
	}

	public static
	void SetMemoryLimit(int value)
	{
		memoryLimit = value;
	}

	/// <summary>
	/// Gets or sets a value indicating whether allow garbage collect for big arrays after allocation failed attempt.
	/// </summary>
	/// <value>
	///   <c>true</c> if garbage collect for big arrays after allocation failed attempt is enabled; otherwise, <c>false</c>.
	/// </value>
	public static bool ForceGarbageCollectionForBigArrays { get; set; }
	
	/// <summary>
	/// Callers must check the returned Length. On each failure the size is divided by k, which
	/// doubles every time, so with a limit of 100 a request of 1000 goes to 500, then 125, then 15,
	/// and 15 bytes are returned.
	/// </summary>
	public static byte[] AllocateArray(long count)
	{
		if (count <= 0)
			throw new ArgumentOutOfRangeException("byteCount", "Argument was out range. Value must be more than zero.");

		long size = count;
		byte[] result = null;
		int k = 2;
		while (result == null)
		{
			try
			{
                if (GetMemoryLimit() > 0 && (size > GetMemoryLimit()))
                    throw new OutOfMemoryException();
				result = new byte[size];
			}
			catch (OutOfMemoryException)
			{
				long temp = size / k;
				// A size above 1 drops to 1 rather than straight to 0; once the size reaches 0,
				// the OutOfMemoryException is rethrown instead of looping.
				if ((size > 1) && (temp == 0)) temp = 1;
				size = temp;
				k <<= 1;
				if (size == 0) throw;
			}
		}
		return result;
	}
	/// <summary>
	/// A count of zero is accepted and gives an empty array; there is no retry, and a failed
	/// allocation is rethrown with the count appended to the message.
	/// </summary>
	public static T[] AllocateArray<T>(long count)
	{
		if (count < 0)
			throw new ArgumentOutOfRangeException("count", "Should be more than zero");

		long size = count;
        T[] result = null;
		try
		{
			result = new T[size];
		}
		catch (OutOfMemoryException)
		{
            throw new OutOfMemoryException("Array size too big" + count);
		}
		return result;
	}

	public static
	void CopyArray(Array src, Array dst, long count)
	{
		Array.Copy(src, dst, count);
	}

	public static
	void CopyArrayRange(Array src, long srcOffset, Array dst, long dstOffset, long count)
	{
		System.Array.Copy(src, srcOffset, dst, dstOffset, count);
	}

	/// <summary>
	/// When a plain array of this size cannot be allocated, a SegmentedList of the same size is
	/// returned instead and marked dirty.
	/// </summary>
	public static
	IList<T> AllocateList<T>(int size)
	{
        IList<T> list;
        try
        {
            list = new T[size];
        }
        catch (OutOfMemoryException)
        {
            var biglist = new SegmentedList<T>((long)size);
            biglist.SetDirty(true);
            list = biglist;
        }
        return list;
	}

	/// <summary>
	/// Lists that implement IDisposable are disposed; plain arrays are left as they are.
	/// </summary>
	public static
	void DisposeList<T>(IList<T> list)
	{
		if (list is IDisposable)
			((IDisposable) list).Dispose();
	}

	public static void CopyList<T>(IList<T> list, IList<T> src, long count)
	{
        CopyList(list, 0L, src, 0L, count);
	}

	public static void FillList<T>(IList<T> list, T value)
	{
        FillList(list, value, 0, list.Count);
	}

	/// <summary>
	/// For example, destinationIndex 3 with count 5 on a list of 7 fails the last check, because 3
	/// + 5 = 8 exceeds 7.
	/// </summary>
	private static void ValidateRange<T>(IList<T> list, int destinationIndex, int count)
	{
		if (destinationIndex < 0)
			throw new ArgumentOutOfRangeException("destinationIndex", "destinationIndex should be more than zero");
		if (count < 0)
			throw new ArgumentOutOfRangeException("count", "count should be more than zero");
		if (destinationIndex + count > list.Count)
			throw new ArgumentException("destinationIndex + count should be less than expectedData", "expectedData");
	}

    /// <summary>
    /// The ref parameter lets the array from ToArray replace a PixelBuffer8 in the caller's
    /// variable; any other list that is not an array gives null and stays unchanged.
    /// </summary>
    public static T[] ToArrayOrNull<T>(ref IList<T> list)
    {
        if (list is PixelBuffer8<T>)
        {
            list = (list as PixelBuffer8<T>).ToArray();
        }
        return list as T[];
    }

	public static ulong GetElementSize<T>(int arrayLength)
	{
		int elementSize = Marshal.SizeOf(typeof (T));
        // The product is taken as a long, so 4-byte ints times 1,000,000,000 give 4,000,000,000
        // instead of overflowing int.
        return (ulong)((long)elementSize * arrayLength);
	}

	/// <summary>
	/// Uses the same shrinking retry as AllocateArray, but without the check on count.
	/// </summary>
	public static int[] AllocateIntArray(long count)
	{
		long size = count;
		int[] result = null;
		int k = 2;
		while (result == null)
		{
			try
			{
				if (GetMemoryLimit() > 0 && size > GetMemoryLimit())
					throw new OutOfMemoryException();

				result = new int[size];
				
			}
			catch (OutOfMemoryException)
			{
				long temp = size / k;
				if ((size > 1) && (temp == 0)) temp = 1;
				size = temp;
				k <<= 1;
				if (size == 0) throw;
			}
		}
		return result;
	}

	public static int[] AllocateIntArrayUnchecked(long size)
	{
		return new int[size];
	}

    /// <summary>
    /// row holds rect.Left and col holds rect.Top. A rectangle covering the whole source is copied
    /// whole, or, with copy false, the source array itself is returned. One starting at column 0
    /// whose right edge equals the stride is copied as one contiguous block. Anything else is
    /// copied row by row.
    /// </summary>
    public static
    byte[] CopyRectangleBytes(byte[] sourceData, int sourceStride, int height, byte[] destData, Rectangle rect, bool copy)
    {
        int row = rect.Left;
        int col = rect.Top;
        int width = rect.Width;
        int bottom = rect.Bottom;
        int destStride = 0;
        if (row == 0 && col == 0 && sourceStride == rect.Right && bottom == height)
        {
            if (copy)
                System.Buffer.BlockCopy(sourceData, 0, destData, 0, sourceStride * height);
            else 
                destData = sourceData;
        }
        else if (row == 0 && sourceStride == rect.Right)
            System.Buffer.BlockCopy(sourceData, col * sourceStride, destData, 0, width * rect.Height);
        else
        {
            destStride = width;
            // With stride 10 and a rectangle at Left 2, Top 3, width 4 and height 2, beginIndex is
            // 32, so bytes 32–35 and 42–45 go to destination offsets 0 and 4.
            int beginIndex = (col * sourceStride) + row;
            for (var i=0; i < rect.Height; i++)
            {
                int srcOffset = beginIndex + (i * sourceStride);
                System.Buffer.BlockCopy(sourceData, srcOffset, destData, i * destStride, destStride);
            }
        }
        return destData;
    }

    /// <summary>
    /// Probes whether size bytes can be allocated, in chunks of at most 0x40000000.
    /// Everything is released before returning, so true does not hold the memory.
    /// </summary>
    public static bool ReserveMemory(ulong size)
    {
        IList<byte[]> buffer = null;
        bool result = false;

        try
        {
            buffer = new List<byte[]>();
            while (size > 0)
            {
                ulong currentBlockSize = 0;
                // A request of 0x90000000 bytes is taken as 0x40000000, then 0x40000000, then
                // 0x10000000.
                if (size > 0x40000000)
                    currentBlockSize = 0x40000000;
                else
                    currentBlockSize = size;

                size -= currentBlockSize;

                var arr = new byte[currentBlockSize];
                buffer.Add(arr);
            }
            // This line is reached only if every chunk was allocated; an OutOfMemoryException
            // skips it and is swallowed, which leaves result false.
            result = true;
        }
        catch (OutOfMemoryException)
        {
        }
        finally
        {
            if (buffer != null)
            {
                for (int i = buffer.Count - 1; i >= 0; i--)
                    buffer[i] = null;
                buffer = null;
            }
        }

        return result;
    }
}
