using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using SelneNo;

/// <summary>
/// Helper for allocating, copying and releasing arrays and lists.
/// </summary>
internal sealed partial class ArrayCopier
{
    public const string ClassGuid = "fd9cb5ba-5b74-4c6f-93f3-1cce469f26f0";

    /// <summary>
    /// Zero or less means no cap; a positive value makes larger requests fail as if out of memory.
    /// </summary>
    private static int maxBufferSize;

    private static bool forceGarbageCollectionForBigArrays;

    public static int GetMaxAllocationSize()
    {
        return maxBufferSize;
    }

    public static void SetMaxAllocationSize(int value)
    {
        maxBufferSize = value;
    }

    public static bool ForceGarbageCollectionForBigArrays
    {
        get
        {
            return forceGarbageCollectionForBigArrays;
        }

        set
        {
            forceGarbageCollectionForBigArrays = value;
        }
    }

    /// <summary>
    /// Reads the source values in consecutive chunks.
    /// </summary>
    /// <param name="source">The source values.</param>
    /// <param name="startIndex">The index of the first value to read.</param>
    /// <param name="total">The count of values to read.</param>
    /// <param name="step">The maximum size of a chunk.</param>
    /// <returns>
    /// The chunks; the same array is reused while the chunk size does not change.
    /// </returns>
    public static IEnumerable<int[]> ReadChunks(IList<int> source, int startIndex, int total, int step)
    {
        // The first chunk size is the smaller of total and step; only a shorter final chunk gets a
        // new array, so callers must consume each chunk before advancing.
        int chunkSize = Math.Min(total, step);
        int[] chunk = new int[chunkSize];
        int elementsLeft = total;
        int position = startIndex;
        while (elementsLeft > 0)
        {
            int count = Math.Min(chunkSize, elementsLeft);
            elementsLeft -= count;
            if (count != chunk.Length)
            {
                chunk = new int[count];
            }

            CopyList<int>(source, position, chunk, 0, count);
            position += count;
            yield return chunk;
        }
    }

    /// <summary>
    /// Copy from a source byte array to the specified byte list.
    /// </summary>
    /// <param name="sourceArray">The source array.</param>
    /// <param name="sourceIndex">The source index.</param>
    /// <param name="destinationList">The destination list.</param>
    /// <param name="destinationIndex">The destination index.</param>
    /// <param name="length">The length.</param>
    public static void CopyBytes(byte[] sourceArray, long sourceIndex, IList<byte> destinationList, long destinationIndex, long length)
    {
        CopyList<byte>(sourceArray, sourceIndex, destinationList, destinationIndex, length);
    }

    /// <summary>
    /// Copy from a source byte list to the specified byte array.
    /// </summary>
    /// <param name="sourceList">The source list.</param>
    /// <param name="sourceIndex">The source index.</param>
    /// <param name="destinationArray">The destination array.</param>
    /// <param name="destinationIndex">The destination index.</param>
    /// <param name="length">The length.</param>
    public static void CopyBytes(IList<byte> sourceList, long sourceIndex, byte[] destinationArray, long destinationIndex, long length)
    {
        CopyList<byte>(sourceList, sourceIndex, destinationArray, destinationIndex, length);
    }

    /// <summary>
    /// Copy from a source byte collection to another byte collection.
    /// </summary>
    /// <param name="sourceList">The source list.</param>
    /// <param name="sourceIndex">The source index.</param>
    /// <param name="destinationList">The destination list.</param>
    /// <param name="destinationIndex">The destination index.</param>
    /// <param name="length">The length.</param>
    public static void CopyBytes(IList<byte> sourceList, long sourceIndex, IList<byte> destinationList, long destinationIndex, long length)
    {
        CopyList<byte>(sourceList, sourceIndex, destinationList, destinationIndex, length);
    }

    /// <summary>
    /// Copy from a source int array to the specified int list.
    /// </summary>
    /// <param name="sourceArray">The source array.</param>
    /// <param name="sourceIndex">The source index.</param>
    /// <param name="destinationList">The destination list.</param>
    /// <param name="destinationIndex">The destination index.</param>
    /// <param name="length">The length.</param>
    public static void CopyInts(int[] sourceArray, long sourceIndex, IList<int> destinationList, long destinationIndex, long length)
    {
        CopyList<int>(sourceArray, sourceIndex, destinationList, destinationIndex, length);
    }

    /// <summary>
    /// Copy from a source int collection to another int collection.
    /// </summary>
    /// <param name="sourceList">The source list.</param>
    /// <param name="sourceIndex">The source index.</param>
    /// <param name="destinationList">The destination list.</param>
    /// <param name="destinationIndex">The destination index.</param>
    /// <param name="length">The length.</param>
    public static void CopyInts(IList<int> sourceList, long sourceIndex, IList<int> destinationList, long destinationIndex, long length)
    {
        CopyList<int>(sourceList, sourceIndex, destinationList, destinationIndex, length);
    }

    /// <summary>
    /// Allocates the byte array, halving the size until the allocation succeeds.
    /// </summary>
    /// <param name="size">The size.</param>
    /// <returns>Allocated byte array</returns>
    /// <exception cref="ArgumentOutOfRangeException">Thrown when the value of <paramref name="size" /> is not positive.</exception>
    public static byte[] AllocateArray(long size)
    {
        if (size <= 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522899923), StringTable.GetString(1522899908));
        }

        long sz = size;
        byte[] res = null;
        int scale = 2;
        while (res == null)
        {
            try
            {
                // Exceeding the cap is routed through the same retry path as a real allocation
                // failure.
                if (GetMaxAllocationSize() > 0 && sz > GetMaxAllocationSize())
                {
                    throw new OutOfMemoryException();
                }

                res = new byte[sz];
            }
            catch (OutOfMemoryException)
            {
                // The divisor doubles on each failure, so sizes fall fast: 1000 becomes 500, then
                // 125, then 15, then 0 clamps to 1.
                long newSize = sz / scale;
                if (sz > 1
                    && newSize == 0)
                {
                    newSize = 1;
                }

                sz = newSize;
                scale = scale << 1;
                // Only when the size has reached zero is the failure passed on.
                if (sz == 0)
                {
                    throw;
                }
            }
        }

        return res;
    }

    /// <summary>
    /// Allocates the array.
    /// </summary>
    /// <typeparam name="T">The type of the array</typeparam>
    /// <param name="size">The size.</param>
    /// <returns>Allocated array</returns>
    /// <exception cref="ArgumentOutOfRangeException">Thrown when the value of <paramref name="size" /> is negative.</exception>
    public static T[] AllocateArray<T>(long size)
    {
        if (size < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522899887), StringTable.GetString(1522899908));
        }

        long sz = size;

        try
        {
            // A failed allocation is rethrown with the requested size in its message.
            return new T[sz];
        }
        catch (OutOfMemoryException)
        {
            throw new OutOfMemoryException(StringTable.GetString(1522899856) + size.ToString());
        }
    }

    public static void CopyArray(Array sourceArray, Array destinationArray, long length)
    {
        Array.Copy(sourceArray, destinationArray, length);
    }

    public static void CopyArray(Array sourceArray, long sourceIndex, Array destinationArray, long destinationIndex, long length)
    {
        Array.Copy(sourceArray, sourceIndex, destinationArray, destinationIndex, length);
    }

    /// <summary>
    /// Allocates the list.
    /// </summary>
    /// <typeparam name="T">The type of the list</typeparam>
    /// <param name="size">The size.</param>
    /// <returns>Allocated list</returns>
    public static IList<T> AllocateList<T>(int size)
    {
        // When a single array cannot be allocated, a BlockSource list of the same size is used
        // instead.
        try
        {
            return new T[size];
        }
        catch (OutOfMemoryException)
        {
            var res = new BlockSource<T>(size);
            res.SetCheckWorkingTimeIntervalDisable(true);
            return res;
        }
    }

    /// <summary>
    /// Disposes the specified IList when it is disposable.
    /// </summary>
    /// <typeparam name="T">The type of the items in the list</typeparam>
    /// <param name="list">The IList.</param>
    public static void DisposeIfPossible<T>(IList<T> list)
    {
        if (list is IDisposable disposable)
        {
            disposable.Dispose();
        }
    }

    public static IList<int> ToIList(int[] arr)
    {
        return arr;
    }

    public static IList<float> ToIList(float[] arr)
    {
        return arr;
    }

    public static void CopyList<T>(IList<T> sourceList, IList<T> destinationList, long length)
    {
        CopyList<T>(sourceList, 0, destinationList, 0, length);
    }

    public static void FillList<T>(IList<T> array, T value)
    {
        FillList<T>(array, value, 0, array.Count);
    }

    public static T[] GetInnerArray<T>(ref IList<T> item)
    {
        // Returns null when the list is neither a RasterBuffer2 nor a plain array.
        return (item as RasterBuffer2<T>)?.GetArray() ?? (item as T[]);
    }

    public static T[] GetInnerArray<T>(ref RasterBuffer2<T> item)
    {
        return item.GetArray();
    }

    public static bool TryGetArray(RasterBuffer2<byte> item, out byte[] result)
    {
        result = item.GetArray();
        return result != null;
    }

    public static bool TryGetArray(RasterBuffer2<int> item, out int[] result)
    {
        result = item.GetArray();
        return result != null;
    }

    public static ulong SizeOfElement<T>(int length)
    {
        // The product is computed as long before the cast, so large lengths do not wrap.
        return (ulong)((long)Marshal.SizeOf(typeof(T)) * length);
    }

    /// <summary>
    /// Same halving retry as AllocateArray, but with no check for size zero or less.
    /// </summary>
    public static int[] AllocateInts(long size)
    {
        long sz = size;
        int[] res = null;
        int scale = 2;
        while (res == null)
        {
            try
            {
                if (GetMaxAllocationSize() > 0 && sz > GetMaxAllocationSize())
                {
                    throw new OutOfMemoryException();
                }

                res = new int[sz];
            }
            catch (OutOfMemoryException)
            {
                long newSize = sz / scale;
                if (sz > 1
                    && newSize == 0)
                {
                    newSize = 1;
                }

                sz = newSize;
                scale = scale << 1;
                if (sz == 0)
                {
                    throw;
                }
            }
        }

        return res;
    }

    public static int[] NewInts(long size)
    {
        return new int[size];
    }

    /// <summary>
    /// Copies a rectangle of one-byte-per-pixel data into destinationArray; rows are packed at the
    /// rectangle's width.
    /// </summary>
    public static byte[] CopyRegion(
        byte[] sourceArray,
        int sourceWidth,
        int sourceHeight,
        byte[] destinationArray,
        Rectangle cropted,
        bool isClone)
    {
        int row;
        int dataIndex;
        int right = cropted.Right;
        int left = cropted.Left;
        int top = cropted.Top;
        int bottom = cropted.Bottom;
        int rWidth = cropted.Width;
        int rHeight = cropted.Height;

        if (left == 0
            && right == sourceWidth
            && top == 0
            && bottom == sourceHeight)
        {
            if (isClone)
            {
                int length = sourceWidth * sourceHeight;
                Buffer.BlockCopy(sourceArray, 0, destinationArray, 0, length);
            }
            else
            {
                // With the full area and no clone requested, the source array itself is returned.
                destinationArray = sourceArray;
            }
        }
        else
        {
            // A full-width band is contiguous in the source, so one block copy covers all rows.
            if (left == 0 && right == sourceWidth)
            {
                int startIndex = top * sourceWidth;
                int length = rWidth * rHeight;
                Buffer.BlockCopy(sourceArray, startIndex, destinationArray, 0, length);
            }
            else
            {
                int rowLength = rWidth;
                int srcIndex = (top * sourceWidth) + left;
                for (row = 0; row < rHeight; row++)
                {
                    dataIndex = srcIndex + (row * sourceWidth);
                    Buffer.BlockCopy(sourceArray, dataIndex, destinationArray, row * rowLength, rowLength);
                }
            }
        }

        return destinationArray;
    }

    /// <summary>
    /// Briefly allocates the requested total in pieces to see whether it fits, then drops them; the
    /// memory is not held afterwards.
    /// </summary>
    public static bool TryReserveMemory(ulong length)
    {
        IList<byte[]> arrays = new List<byte[]>();
        bool result = false;

        try
        {
            while (length > 0)
            {
                ulong allocSize = length;
                // Each piece is capped at 0x40000000 bytes, well below the limit of one byte array.
                if (allocSize > 0x40000000)
                {
                    allocSize = 0x40000000;
                }

                length -= allocSize;

                byte[] array = new byte[allocSize];
                arrays.Add(array);
            }

            result = true;
        }
        catch (OutOfMemoryException)
        {
        }
        finally
        {
            if (arrays != null)
            {
                for (int index = arrays.Count - 1; index >= 0; index--)
                {
                    arrays[index] = null;
                }

                arrays = null;
            }
        }

        return result;
    }

    private static void CheckArrayParameters<T>(IList<T> sourceList, int sourceIndex, int count)
    {
        if (sourceIndex < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522899491), StringTable.GetString(1522899476));
        }

        if (count < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522899695), StringTable.GetString(1522899664));
        }

        if (sourceList == null)
        {
            throw new ArgumentException(StringTable.GetString(1522899633), StringTable.GetString(1522899620));
        }

        // The end of the requested range must not pass the list's count.
        if (sourceIndex + count > sourceList.Count)
        {
            throw new ArgumentException(StringTable.GetString(1522890179), StringTable.GetString(1522899602));
        }
    }
}
