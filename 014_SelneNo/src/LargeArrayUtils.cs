/*
 * Static helpers for allocating, copying and sizing large arrays and lists, all sharing one
 * process-wide array limit. AllocateArray and AllocateIntArray retry with ever smaller lengths
 * when allocation fails or the limit is exceeded, so callers must check the length they get back.
 * AllocateList falls back to LargeList when a plain array can't be made, and DisposeIfDisposable
 * releases either result. The copy helpers forward to CopyList or Array.Copy, CopyRectangleBytes
 * cuts a sub-rectangle out of a one-byte-per-pixel buffer, and CanAllocate probes whether a byte
 * count can be obtained at the moment.
 */
using System;
using System.Collections.Generic;
using SelneNo;

internal sealed partial class LargeArrayUtils
{
    public const string ClassGuid = "fd9cb5ba-5b74-4c6f-93f3-1cce469f26f0";
    /// <summary>
    /// Largest length AllocateArray and AllocateIntArray will try; zero or negative means no limit.
    /// Being static, one setting holds for every caller.
    /// </summary>
    private static int arrayLimit;
    private static string textValue;
    private static bool forceGarbageCollection;

    public static int GetArrayLimit()
    {
        return arrayLimit;
    }

    public static void SetArrayLimit(int limit)
    {
        arrayLimit = limit;
    }

    public static bool ForceGarbageCollectionForBigArrays
    {
        get
        {
            return forceGarbageCollection;
        }

        set
        {
            forceGarbageCollection = value;
        }
    }

    /// <summary>
    /// Streams a range of the list as arrays of at most chunkSize items. Every full-size chunk
    /// reuses the same buffer, so a caller must copy or consume each array before asking for the
    /// next. Example: length 10, chunkSize 4 yields 4, 4, then a fresh 2-item array; length 0
    /// yields nothing.
    /// </summary>
    public static IEnumerable<int[]> SplitIntoChunks(IList<int> list, int startIndex, int length, int chunkSize)
    {
        int maxChunk;
        int[] buffer;
        int remaining;
        int position;
        maxChunk = Math.Min(length, chunkSize);
        buffer = new int[maxChunk];
        remaining = length;
        position = startIndex;
        while (remaining > 0)
        {
            var count = Math.Min(maxChunk, remaining);
            remaining -= count;
            // Only a shorter last chunk needs a new array; otherwise the previous one is
            // overwritten.
            if (count != buffer.Length)
            {
                buffer = new int[count];
            }

            CopyList<int>(list, position, buffer, 0, count);
            position += count;
            yield return buffer;
        }
    }

    public static void CopyArrayToList(byte[] source, long sourceIndex, IList<byte> destination, long destinationIndex, long count)
    {
        CopyList<byte>(source, sourceIndex, destination, destinationIndex, count);
    }

    public static void CopyListToArray(IList<byte> source, long sourceIndex, byte[] destination, long destinationIndex, long count)
    {
        CopyList<byte>(source, sourceIndex, destination, destinationIndex, count);
    }

    public static void CopyIntArrayToList(int[] source, long sourceIndex, IList<int> destination, long destinationIndex, long count)
    {
        CopyList<int>(source, sourceIndex, destination, destinationIndex, count);
    }

    /// <summary>
    /// Returns a byte array that may be shorter than requested: each failure, or each size above a
    /// positive limit, cuts the size and tries again. Length 0 or less is rejected up front.
    /// </summary>
    public static byte[] AllocateArray(long length)
    {
        if (length <= 0)
        {
            throw new ArgumentOutOfRangeException("", "");
        }

        long size = length;
        byte[] result = null;
        int divisor = 2;
        while (result == null)
        {
            try
            {
                if (GetArrayLimit() > 0 && size > GetArrayLimit())
                {
                    throw new OutOfMemoryException();
                }

                result = new byte[size];
            }
            catch (OutOfMemoryException)
            {
                // The divisor doubles every time, so cuts grow steeply: length 1000 with limit 300
                // tries 1000, then 500, then 500/4 = 125, which fits.
                var reduced = size / divisor;
                // Integer division can hit 0 while size is still above 1; clamping to 1 allows one
                // last try with a single element.
                if (size > 1 && reduced == 0)
                {
                    reduced = 1;
                }

                size = reduced;
                divisor <<= 1;
                // Reached once a size of 1 has failed too (1/divisor is 0), and the
                // OutOfMemoryException then goes to the caller.
                if (size == 0)
                {
                    throw;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Unlike the byte version, length 0 is accepted and there is no smaller retry; a failure is
    /// rethrown with the requested length in the message.
    /// </summary>
    public static T[] AllocateArray<T>(long length)
    {
        T[] result;
        if (length < 0)
        {
            throw new ArgumentOutOfRangeException("", "");
        }

        long size = length;
        try
        {
            var array = new T[size];
            result = array;
        }
        catch (OutOfMemoryException)
        {
            throw new OutOfMemoryException("Array Length: " + length);
        }

        return result;
    }

    public static void CopyArray(Array source, Array destination, long length)
    {
        Array.Copy(source, destination, length);
    }

    public static void CopyArrayRange(Array source, long sourceIndex, Array destination, long destinationIndex, long length)
    {
        Array.Copy(source, sourceIndex, destination, destinationIndex, length);
    }

    /// <summary>
    /// Tries a plain array first and only on OutOfMemoryException builds a LargeList of the same
    /// count; the caller sees IList&lt;T&gt; either way.
    /// </summary>
    public static IList<T> AllocateList<T>(int count)
    {
        IList<T> result;
        try
        {
            var array = new T[count];
            result = array;
        }
        catch (OutOfMemoryException)
        {
            var largeList = new LargeList<T>(count);
            largeList.bthv(true);
            result = largeList;
        }

        return result;
    }

    /// <summary>
    /// Lets a caller release whatever AllocateList returned without knowing which kind it got; a
    /// plain array is left alone.
    /// </summary>
    public static void DisposeIfDisposable<T>(IList<T> list)
    {
        if (list is IDisposable)
        {
            ((IDisposable)list).Dispose();
        }
    }

    public static void CopyList<T>(IList<T> source, IList<T> destination, long count)
    {
        CopyList<T>(source, 0, destination, 0, count);
    }

    public static void FillList<T>(IList<T> list, T value)
    {
        FillList<T>(list, value, 0, list.Count);
    }

    /// <summary>
    /// If list is an ArrayWrapper whose aelf() is not null, the caller's variable is replaced with
    /// that value through ref. The result is list as T[], so null when list is not an array.
    /// </summary>
    public static T[] UnwrapToArray<T>(ref IList<T> list)
    {
        var wrapper = list as ArrayWrapper<T>;
        if (wrapper != null)
        {
            if (wrapper.aelf() != null)
            {
                list = wrapper.aelf();
            }
        }

        return list as T[];
    }

    /// <summary>
    /// Uses the marshaled size of T and multiplies in long so a large count can't overflow int: a
    /// 4-byte T with count 1,000,000,000 gives 4,000,000,000.
    /// </summary>
    public static ulong SizeInBytes<T>(int count)
    {
        int elementSize;
        int elementCount;
        long totalSize;
        elementSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(T));
        elementCount = count;
        totalSize = (long)elementSize * elementCount;
        return (ulong)totalSize;
    }

    /// <summary>
    /// Same shrinking retry as AllocateArray, but for ints and without the up-front length check,
    /// so the result may be shorter than length.
    /// </summary>
    public static int[] AllocateIntArray(long length)
    {
        long size;
        int divisor;
        int[] result;
        size = length;
        result = null;
        divisor = 2;
        while (result == null)
        {
            try
            {
                if (GetArrayLimit() > 0 && size > GetArrayLimit())
                {
                    throw new OutOfMemoryException();
                }

                var array = new int[size];
                result = array;
            }
            catch (OutOfMemoryException)
            {
                var reduced = size / divisor;
                if (size > 1 && reduced == 0)
                {
                    reduced = 1;
                }

                size = reduced;
                divisor <<= 1;
                if (size == 0)
                {
                    throw;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// No limit check and no retry; any allocation failure goes straight to the caller.
    /// </summary>
    public static int[] AllocateIntArrayExact(long length)
    {
        long size = length;
        return new int[size];
    }

    /// <summary>
    /// Treats source as row-major with one byte per pixel and rows width bytes apart, and packs the
    /// rectangle's rows back to back into destination.
    /// </summary>
    public static byte[] CopyRectangleBytes(byte[] source, int width, int height, byte[] destination, Rectangle rectangle, bool copy)
    {
        int row, left, top;
        int right = rectangle.Right, rectWidth = rectangle.Width, rectHeight = rectangle.Height, rowLength;
        left = rectangle.Left;
        top = rectangle.Top;
        int bottom = rectangle.Bottom;
        // Whole image: copy it all, or with copy false hand back source itself, so the result then
        // aliases the input.
        if (left == 0 && right == width && top == 0 && bottom == height)
        {
            if (copy)
            {
                int totalLength = width * height;
                Buffer.BlockCopy(source, 0, destination, 0, totalLength);
            }
            else
            {
                destination = source;
            }
        }
        else if (left == 0 && right == width)
        {
            // Full-width band: its rows are contiguous in source, so one block copy from row top
            // is enough.
            int offset = top * width;
            int bandLength = rectWidth * rectHeight;
            Buffer.BlockCopy(source, offset, destination, 0, bandLength);
        }
        else
        {
            // General case, one copy per row. Example: width 10, rectangle left 2, top 3, width 4,
            // height 2 reads at offsets 32 and 42 and writes at 0 and 4.
            rowLength = rectWidth;
            int startOffset = top * width + left;
            for (row = 0; row < rectHeight; row++)
            {
                int rowOffset = startOffset + row * width;
                Buffer.BlockCopy(source, rowOffset, destination, row * rowLength, rowLength);
            }
        }

        return destination;
    }

    /// <summary>
    /// Probes by really allocating size bytes and dropping them again; false if any chunk fails.
    /// Example: 2.5 GiB is tried as 1 GiB, 1 GiB and 0.5 GiB.
    /// </summary>
    public static bool CanAllocate(ulong size)
    {
        ulong chunkSize;
        IList<byte[]> chunks;
        int index;
        bool allocated = false;
        chunks = new List<byte[]>();
        try
        {
            while (size > 0)
            {
                // Each chunk is capped at 1073741824 bytes, well below the largest byte array, so a
                // size above that is split into several arrays.
                chunkSize = size > 1073741824 ? 1073741824 : size;
                size -= chunkSize;
                var chunk = new byte[chunkSize];
                chunks.Add(chunk);
            }

            allocated = true;
        }
        catch (OutOfMemoryException)
        {
        }
        finally
        {
            // Clearing the slots and the list leaves the probe arrays unreachable, so the
            // collector can reclaim them.
            if (chunks != null)
            {
                for (index = chunks.Count - 1; index >= 0; index--)
                {
                    chunks[index] = null;
                }

                chunks = null;
            }
        }

        return allocated;
    }

    /// <summary>
    /// Checks index, then count, then a null list, then that the range ends within list.Count,
    /// throwing on the first that fails.
    /// </summary>
    private static void ValidateRange<T>(IList<T> list, int index, int count)
    {
        if (index < 0)
        {
            throw new ArgumentOutOfRangeException("", "");
        }

        if (count < 0)
        {
            throw new ArgumentOutOfRangeException("", "");
        }

        if (list == null)
        {
            throw new ArgumentException("", "");
        }

        if (index + count > list.Count)
        {
            throw new ArgumentException("", "");
        }
    }
}
