using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Provides array allocation and copying utilities.
/// </summary>
internal sealed partial class ArrayUtils
{
    public const string ClassGuid = "fd9cb5ba-5b74-4c6f-93f3-1cce469f26f0";

    /// <summary>
    /// A limit of zero or less disables the check. It is compared with the element count, so for
    /// int arrays it caps elements, not bytes.
    /// </summary>
    private static int allocationLimit;

    /// <summary>
    /// Gets the allocation limit.
    /// </summary>
    /// <returns>The allocation limit.</returns>
    public static int GetAllocationLimit()
    {
        return allocationLimit;
    }

    /// <summary>
    /// Sets the allocation limit.
    /// </summary>
    /// <param name="value">The allocation limit.</param>
    public static void SetAllocationLimit(int value)
    {
        allocationLimit = value;
    }

    /// <summary>
    /// Gets or sets a value indicating whether to force garbage collection for big arrays.
    /// By default, the option is disabled.
    /// </summary>
    public static bool ForceGarbageCollectionForBigArrays
    {
        get => forceGarbageCollection;

        set => forceGarbageCollection = value;
    }

    private static bool forceGarbageCollection;

    /// <summary>
    /// Returns an IEnumerable object that reads the specified range in the specified array.
    /// </summary>
    /// <param name="source">An array of System.Int32 values.</param>
    /// <param name="index">The zero-based index within array to start the read operation at.</param>
    /// <param name="count">The number of System.Int32 objects in array to read.</param>
    /// <param name="chunkSize">The number of values to read in each chunk.</param>
    /// <returns>An IEnumerable object that reads count System.Int32 objects from array starting at offset index.</returns>
    public static IEnumerable<int[]> ChunkInts(
        IList<int> source,
        int index,
        int count,
        int chunkSize)
    {
        // This runs lazily, so nothing is read or checked until enumeration starts. The same array
        // is yielded for each full chunk and refilled on the next step, so copy it before moving
        // on. Count 10 with chunk size 4 gives 4, 4, then a new array of 2. Count 0 gives nothing.
        IList<int> bufferRef = source;
        int countRef = count;
        int srcOffsetRef = index;
        int chunkSizeRef = chunkSize;
        int bytesLeft = countRef;
        int curSrcOffset = srcOffsetRef;
        int bufferChunkSize = Math.Min(chunkSizeRef, countRef);
        int[] buffChunk = new int[bufferChunkSize];

        while (bytesLeft > 0)
        {
            int bytesToRead = Math.Min(bufferChunkSize, bytesLeft);
            bytesLeft -= bytesToRead;
            if (bytesToRead != buffChunk.Length)
            {
                buffChunk = new int[bytesToRead];
            }
            CopyElements(bufferRef, curSrcOffset, buffChunk, 0, bytesToRead);
            curSrcOffset += bytesToRead;
            yield return buffChunk;
        }
    }

    /// <summary>
    /// Copies a range of elements from an array starting at the specified source index and pastes them to another array starting at the specified destination index.
    /// </summary>
    /// <param name="sourceArray">The System.Array that contains the data to copy.</param>
    /// <param name="sourceIndex">A 64-bit integer that represents the index in the sourceArray at which copying begins.</param>
    /// <param name="destinationArray">The System.Array that receives the data.</param>
    /// <param name="destinationIndex">A 64-bit integer that represents the index in the destinationArray at which storing begins.</param>
    /// <param name="length">A 64-bit integer that represents the number of elements to copy.</param>
    public static void CopyBytes(byte[] sourceArray, long sourceIndex, IList<byte> destinationArray, long destinationIndex, long length)
    {
        CopyElements(sourceArray, sourceIndex, destinationArray, destinationIndex, length);
    }

    /// <summary>
    /// Copies a range of elements from an array starting at the specified source index and pastes them to another array starting at the specified destination index.
    /// </summary>
    /// <param name="sourceArray">The System.Array that contains the data to copy.</param>
    /// <param name="sourceIndex">A 64-bit integer that represents the index in the sourceArray at which copying begins.</param>
    /// <param name="destinationArray">The System.Array that receives the data.</param>
    /// <param name="destinationIndex">A 64-bit integer that represents the index in the destinationArray at which storing begins.</param>
    /// <param name="length">A 64-bit integer that represents the number of elements to copy.</param>
    public static void CopyBytes(IList<byte> sourceArray, long sourceIndex, byte[] destinationArray, long destinationIndex, long length)
    {
        CopyElements(sourceArray, sourceIndex, destinationArray, destinationIndex, length);
    }

    /// <summary>
    /// Copies a range of elements from an array starting at the specified source index and pastes them to another array starting at the specified destination index.
    /// </summary>
    /// <param name="sourceArray">The System.Array that contains the data to copy.</param>
    /// <param name="sourceIndex">A 64-bit integer that represents the index in the sourceArray at which copying begins.</param>
    /// <param name="destinationArray">The System.Array that receives the data.</param>
    /// <param name="destinationIndex">A 64-bit integer that represents the index in the destinationArray at which storing begins.</param>
    /// <param name="length">A 64-bit integer that represents the number of elements to copy.</param>
    public static void CopyBytes(IList<byte> sourceArray, long sourceIndex, IList<byte> destinationArray, long destinationIndex, long length)
    {
        CopyElements(sourceArray, sourceIndex, destinationArray, destinationIndex, length);
    }

    /// <summary>
    /// Copies a range of elements from an array starting at the specified source index and pastes them to another array starting at the specified destination index.
    /// </summary>
    /// <param name="sourceArray">The System.Array that contains the data to copy.</param>
    /// <param name="sourceIndex">A 64-bit integer that represents the index in the sourceArray at which copying begins.</param>
    /// <param name="destinationArray">The System.Array that receives the data.</param>
    /// <param name="destinationIndex">A 64-bit integer that represents the index in the destinationArray at which storing begins.</param>
    /// <param name="length">A 64-bit integer that represents the number of elements to copy.</param>
    public static void CopyInts(int[] sourceArray, long sourceIndex, IList<int> destinationArray, long destinationIndex, long length)
    {
        CopyElements(sourceArray, sourceIndex, destinationArray, destinationIndex, length);
    }

    /// <summary>
    /// Copies a range of elements from an array starting at the specified source index and pastes them to another array starting at the specified destination index.
    /// </summary>
    /// <param name="sourceArray">The System.Array that contains the data to copy.</param>
    /// <param name="sourceIndex">A 64-bit integer that represents the index in the sourceArray at which copying begins.</param>
    /// <param name="destinationArray">The System.Array that receives the data.</param>
    /// <param name="destinationIndex">A 64-bit integer that represents the index in the destinationArray at which storing begins.</param>
    /// <param name="length">A 64-bit integer that represents the number of elements to copy.</param>
    public static void CopyInts(IList<int> sourceArray, long sourceIndex, IList<int> destinationArray, long destinationIndex, long length)
    {
        CopyElements(sourceArray, sourceIndex, destinationArray, destinationIndex, length);
    }

    /// <summary>
    /// Allocates large byte arrays.
    /// </summary>
    /// <param name="byteCount">The number of bytes.</param>
    /// <returns>The allocated array.</returns>
    public static byte[] AllocateArray(long byteCount)
    {
        // Unlike AllocateArray<T>, zero is rejected here.
        if (byteCount <= 0)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312526740), StringDecoder.DecodeString(312526763));
        }

        // The result may be shorter than requested. After a failure, or when the limit is
        // exceeded, the size is divided by 2, then by 4, 8 and so on. A request of 1000 with a
        // limit of 300 tries 1000 and 500, then returns 125 bytes, so callers must check Length.
        long bytesToAlloc = byteCount;
        byte[] bytes = null;

        int divider = 2;
        while (bytes == null)
        {
            try
            {
                if (GetAllocationLimit() > 0 && bytesToAlloc > GetAllocationLimit())
                {
                    throw new OutOfMemoryException();
                }

                bytes = new byte[bytesToAlloc];
            }
            catch (OutOfMemoryException)
            {
                long bytesToAllocInternal = bytesToAlloc / divider;
                // Clamping to 1 gives one last single-element attempt. Only when that fails does
                // the size reach 0, and the exception is then rethrown.
                if (bytesToAlloc > 1 && bytesToAllocInternal == 0)
                {
                    bytesToAllocInternal = 1;
                }

                bytesToAlloc = bytesToAllocInternal;
                divider <<= 1;
                if (bytesToAlloc == 0)
                {
                    throw;
                }
            }
        }

        return bytes;
    }

    /// <summary>
    /// Allocates large arrays.
    /// </summary>
    /// <typeparam name="T">Type of the items in array.</typeparam>
    /// <param name="count">The number of items.</param>
    /// <returns>The allocated array.</returns>
    public static T[] AllocateArray<T>(long count)
    {
        // Zero is allowed and yields an empty array. There is no limit check and no retry, and a
        // failure is rethrown with the count in the message.
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312526656), StringDecoder.DecodeString(312526763));
        }

        long bytesToAlloc = count;
        T[] items = null;

        try
        {
            items = new T[bytesToAlloc];
        }
        catch (OutOfMemoryException)
        {
            throw new OutOfMemoryException(StringDecoder.DecodeString(312526679) + count.ToString());
        }

        return items;
    }

    /// <summary>
    /// Copies a range of elements from an array starting at the first element and pastes them into another array starting at the first element.
    /// </summary>
    /// <param name="sourceArray">The System.Array that contains the data to copy.</param>
    /// <param name="destinationArray">The System.Array that receives the data.</param>
    /// <param name="length">A 64-bit integer that represents the number of elements to copy.</param>
    public static void CopyArray(Array sourceArray, Array destinationArray, long length)
    {
        Array.Copy(sourceArray, destinationArray, length);
    }

    /// <summary>
    /// Copies a range of elements from an array starting at the specified source index and pastes them to another array starting at the specified destination index.
    /// </summary>
    /// <param name="sourceArray">The System.Array that contains the data to copy.</param>
    /// <param name="sourceIndex">A 64-bit integer that represents the index in the sourceArray at which copying begins.</param>
    /// <param name="destinationArray">The System.Array that receives the data.</param>
    /// <param name="destinationIndex">A 64-bit integer that represents the index in the destinationArray at which storing begins.</param>
    /// <param name="length">A 64-bit integer that represents the number of elements to copy.</param>
    public static void CopyArray(Array sourceArray, long sourceIndex, Array destinationArray, long destinationIndex, long length)
    {
        Array.Copy(sourceArray, sourceIndex, destinationArray, destinationIndex, length);
    }

    /// <summary>
    /// Allocates large lists.
    /// </summary>
    /// <typeparam name="T">Type of the items in list.</typeparam>
    /// <param name="count">The number of items.</param>
    /// <returns>The allocated list.</returns>
    public static IList<T> AllocateList<T>(int count)
    {
        // A plain array is returned when it fits; otherwise a SegmentedList is returned. Callers
        // cannot assume an array and should release the list with DisposeIfDisposable. A negative
        // count throws OverflowException from the array creation, which is not caught.
        IList<T> list = null;
        try
        {
            list = new T[count];
        }
        catch (OutOfMemoryException)
        {
            SegmentedList<T> bigList = new SegmentedList<T>((long)count);
            bigList.SetCanGrow(true);
            list = bigList;
        }

        return list;
    }

    /// <summary>
    /// Frees the memory of a list if it is disposable.
    /// </summary>
    /// <typeparam name="T">Type of the items in list.</typeparam>
    /// <param name="list">The list.</param>
    public static void DisposeIfDisposable<T>(IList<T> list)
    {
        // Arrays do not implement IDisposable, so this does nothing for lists from the array path.
        IDisposable disposableList = list as IDisposable;
        if (disposableList != null)
        {
            disposableList.Dispose();
        }
    }

    /// <summary>
    /// Encapsulates an integer array into an interface.
    /// </summary>
    /// <param name="list">The list.</param>
    /// <returns>The encapsulated collection.</returns>
    public static IList<int> AsList(int[] list)
    {
        // Returns the same array, not a copy, so writes through the list change the array.
        return list;
    }

    /// <summary>
    /// Encapsulates a float array into an interface.
    /// </summary>
    /// <param name="list">The list.</param>
    /// <returns>The encapsulated collection.</returns>
    public static IList<float> AsList(float[] list)
    {
        return list;
    }

    /// <summary>
    /// Copies a block from one generic list to another.
    /// </summary>
    /// <typeparam name="T">Type of the items in list.</typeparam>
    /// <param name="sourceArray">The source array.</param>
    /// <param name="destinationArray">The destination array.</param>
    /// <param name="length">The length.</param>
    public static void CopyElements<T>(IList<T> sourceArray, IList<T> destinationArray, long length)
    {
        CopyElements(sourceArray, 0, destinationArray, 0, length);
    }

    /// <summary>
    /// Set all the elements in generic IList to a specified value.
    /// </summary>
    /// <typeparam name="T">Type of the items in list.</typeparam>
    /// <param name="list">list to fill.</param>
    /// <param name="value">Value to fill.</param>
    public static void Fill<T>(IList<T> list, T value)
    {
        Fill(list, value, 0, list.Count);
    }

    /// <summary>
    /// Gets the array that backs the specified list.
    /// </summary>
    /// <typeparam name="T">Type of the items in list.</typeparam>
    /// <param name="array">The original list.</param>
    /// <returns>The actual array.</returns>
    public static T[] ExtractArray<T>(ref IList<T> array)
    {
        // Prefers the backing array of a BufferedList, then a plain array. It returns null for any
        // other list, and for a BufferedList whose backing array is null.
        T[] requiredArray = null;
        BufferedList<T> bigList = array as BufferedList<T>;
        if (bigList != null)
        {
            requiredArray = bigList.GetBackingArray();
        }

        if (requiredArray == null)
        {
            requiredArray = array as T[];
        }

        return requiredArray;
    }

    /// <summary>
    /// Convert to array.
    /// </summary>
    /// <typeparam name="T">Type of the items in list.</typeparam>
    /// <param name="array">The array.</param>
    /// <returns>The actual array.</returns>
    public static T[] ExtractArray<T>(ref BufferedList<T> array)
    {
        return array.GetBackingArray();
    }

    /// <summary>
    /// Converts a big data list to an one-dimensional array.
    /// </summary>
    /// <param name="list">Big data list.</param>
    /// <param name="outArray">Exported array.</param>
    /// <returns>Success of operation.</returns>
    public static bool TryGetArray(BufferedList<byte> list, out byte[] outArray)
    {
        // True only when the list exposes a backing array.
        outArray = list.GetBackingArray();
        return outArray != null;
    }

    /// <summary>
    /// Converts a big data list to an one-dimensional array.
    /// </summary>
    /// <param name="list">Big data list.</param>
    /// <param name="outArray">Exported array.</param>
    /// <returns>Success of operation.</returns>
    public static bool TryGetArray(BufferedList<int> list, out int[] outArray)
    {
        outArray = list.GetBackingArray();
        return outArray != null;
    }

    /// <summary>
    /// Gets the estimation of the storage B for "N" elements of type T.
    /// </summary>
    /// <typeparam name="T">Type of the items in list.</typeparam>
    /// <param name="count">Number of the elements</param>
    /// <returns>Sum of the list elements sizes.</returns>
    public static ulong GetElementSizeBytes<T>(int count)
    {
        // Marshal.SizeOf gives the unmanaged size, which can differ from the managed one; bool
        // counts 4 bytes.
        int sizeOfT = System.Runtime.InteropServices.Marshal.SizeOf(typeof(T));

        // Multiplying in long avoids int overflow: 1,000,000,000 ints give 4,000,000,000 bytes.
        long length = (long)sizeOfT * count;
        return (ulong)length;
    }

    /// <summary>
    /// Allocates large integer arrays.
    /// </summary>
    /// <param name="count">The number of items.</param>
    /// <returns>The allocated array.</returns>
    public static int[] AllocateIntArray(long count)
    {
        // This uses the same shrinking retry as the byte version, so the result may be shorter
        // than count. Count is not checked: zero gives an empty array, and a negative count throws
        // OverflowException, which the loop does not catch.
        long bytesToAlloc = count;
        int[] bytes = null;

        int divider = 2;
        while (bytes == null)
        {
            try
            {
                if (GetAllocationLimit() > 0 && bytesToAlloc > GetAllocationLimit())
                {
                    throw new OutOfMemoryException();
                }

                bytes = new int[bytesToAlloc];
            }
            catch (OutOfMemoryException)
            {
                long bytesToAllocInternal = bytesToAlloc / divider;
                if (bytesToAlloc > 1 && bytesToAllocInternal == 0)
                {
                    bytesToAllocInternal = 1;
                }

                bytesToAlloc = bytesToAllocInternal;
                divider <<= 1;
                if (bytesToAlloc == 0)
                {
                    throw;
                }
            }
        }

        return bytes;
    }

    /// <summary>
    /// Allocates large integer arrays.
    /// </summary>
    /// <param name="count">The number of items.</param>
    /// <returns>The allocated array.</returns>
    public static int[] AllocateIntArrayUnchecked(long count)
    {
        long bytesToAlloc = count;

        // There is no limit check and no retry, so any OutOfMemoryException reaches the caller.
        int[] bytes = new int[bytesToAlloc];
        return bytes;
    }

    /// <summary>
    /// Copy Rectangle bytes array.
    /// </summary>
    /// <param name="source">The Source array.</param>
    /// <param name="sourceWidth">The width of the source rectangle.</param>
    /// <param name="sourceHeight">The height of the source rectangle.</param>
    /// <param name="dest">The destination array.</param>
    /// <param name="rectangle">The rectangle.</param>
    /// <param name="copyMemory">if set to <c>true</c> the copy should be memory copy.</param>
    /// <returns>
    /// The destination array.
    /// </returns>
    public static byte[] CropRegion(byte[] source, int sourceWidth, int sourceHeight, byte[] dest, SelneNo.Rectangle rectangle, bool copyMemory)
    {
        // Buffers hold one byte per pixel, since Buffer.BlockCopy counts bytes and the sizes are
        // width times height. dest must hold at least width × height bytes, and the result is
        // packed with a stride of width.
        int y, width, height;
        int right = rectangle.Right;
        int left = rectangle.Left;
        int top = rectangle.Top;
        int bottom = rectangle.Bottom;
        width = rectangle.Width;
        height = rectangle.Height;
        if (left == 0)
        {
            if (right == sourceWidth && top == 0 && bottom == sourceHeight)
            {
                // Without copyMemory the source array itself is returned and dest is ignored, so
                // changes to the result change the source.
                if (copyMemory)
                {
                    int size = sourceWidth * sourceHeight;
                    Buffer.BlockCopy(source, 0, dest, 0, size);
                }
                else
                {
                    dest = source;
                }

                return dest;
            }
        }

        // A full-width band is contiguous in the source, so one block copy starting at row top is
        // enough.
        if (left == 0 && right == sourceWidth)
        {
            int sourceOffset = top * sourceWidth;
            int size = width * height;
            Buffer.BlockCopy(
                source,
                sourceOffset,
                dest,
                0,
                size);
            return dest;
        }

        int destStride = width;
        for (y = 0; y < height; y++)
        {
            // With a source width of 10 and a 4-wide rectangle at left 2, top 3, row 0 starts at
            // 32 and row 1 at 42. They land at 0 and 4 in dest.
            int sourceOffset = (top + y) * sourceWidth + left;
            int size = destStride;
            Buffer.BlockCopy(
                source,
                sourceOffset,
                dest,
                y * destStride,
                size);
        }

        return dest;
    }

    /// <summary>
    /// Determines whether the specified array can be allocated.
    /// </summary>
    /// <param name="length">The array length.</param>
    /// <returns>
    ///   <c>true</c> if the specified array can be allocated; otherwise, <c>false</c>.
    /// </returns>
    public static bool TryAllocateChunks(ulong length)
    {
        // Tries to allocate the whole length in chunks, then drops them all before returning; the
        // result is true only if every chunk succeeded. The memory is reclaimed only by a later
        // garbage collection, and the result reflects only the moment of the call.
        ulong allocationLength;
        var list = new List<byte[]>();
        bool result = false;
        try
        {
            while (length > 0)
            {
                // Each chunk is at most 0x40000000 bytes, well below the maximum array length, so
                // a length of 0x7fffffff is split into 0x40000000 and 0x3fffffff.
                allocationLength = length < 0x40000000 ? length : 0x40000000;
                length -= allocationLength;
                byte[] bytes = new byte[allocationLength];
                list.Add(bytes);
            }

            result = true;
        }
        catch (OutOfMemoryException)
        {
        }
        finally
        {
            if (list != null)
            {
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    list[i] = null;
                }

                list = null;
            }
        }

        return result;
    }

    private static void ValidateRange<T>(IList<T> bigList, int index, int count)
    {
        // Checks run in this order, so a negative index is reported before a null list. The range
        // end is exclusive: index 8 with count 2 passes for a list of 10.
        if (index < 0)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312526532), StringDecoder.DecodeString(312526555));
        }

        if (count < 0)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312526464), StringDecoder.DecodeString(312526487));
        }

        if (bigList == null)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312526518), StringDecoder.DecodeString(312526411));
        }

        if (index + count > bigList.Count)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312486308), StringDecoder.DecodeString(312526421));
        }
    }
}

/// <summary>
/// Helper class to convert composite shapes to GraphicsPath class instances.
/// </summary>
internal static class PathConverter
{
    /// <summary>
    /// Gets the graphics path.
    /// </summary>
    /// <param name="pathData">The path data.</param>
    /// <returns>GraphicsPath class instance.</returns>
    internal static SelneNo.GraphicsPath ToGraphicsPath(CompositeShape pathData)
    {
        // Each level takes its own fill mode. ClosedShape children become figures, CompositeShape
        // children are converted recursively and nested, and any other child is skipped.
        var gp = new SelneNo.GraphicsPath(pathData.GetFillMode());
        for (int i = 0; i < pathData.ChildCount(); i++)
        {
            object segment = pathData[i];
            ClosedShape figureShape = segment as ClosedShape;
            if (figureShape != null)
            {
                gp.AddFigure(ToFigure(figureShape));
                continue;
            }

            CompositeShape childPath = segment as CompositeShape;
            if (childPath != null)
            {
                gp.AddPath(ToGraphicsPath(childPath));
            }
        }

        return gp;
    }

    /// <summary>
    /// Gets the figure.
    /// </summary>
    /// <param name="spline">The spline.</param>
    /// <returns>Figure class instance.</returns>
    internal static SelneNo.Figure ToFigure(ClosedShape spline)
    {
        SelneNo.Figure figure = new SelneNo.Figure();
        // Closedness is set on the figure only; every child shape is built as open.
        figure.IsClosed = spline.GetIsClosed();
        for (int i = 0; i < spline.ChildCount(); i++)
        {
            figure.AddShape(ToShape(spline[i], false));
        }

        return figure;
    }

    /// <summary>
    /// Gets the shape.
    /// </summary>
    /// <param name="fhs">The shape.</param>
    /// <param name="isClosed">if set to <c>true</c> shape is closed.</param>
    /// <returns>Shape class instance.</returns>
    private static SelneNo.Shape ToShape(SceneNode fhs, bool isClosed)
    {
        // Polylines become polygon shapes. Bezier curves become four-point Bezier shapes ordered
        // start, first control, second control, end. Any other node yields null.
        PolylineShape shp = fhs as PolylineShape;
        BezierCurve2 bezier = default(BezierCurve2);
        if (shp != null)
        { // straight line
            return new SelneNo.Shapes.PolygonShape(GeometryConverter2.FromDrawing(shp.Points.ToArray()), isClosed);
        }
        else
        {
            bezier = fhs as BezierCurve2;
            if (bezier != null)
            {
                System.Drawing.PointF[] list = new System.Drawing.PointF[4];

                list[0] = bezier.Curve.StartPoint;
                list[1] = bezier.Curve.ControlPoint1;
                list[2] = bezier.Curve.ControlPoint2;
                list[3] = bezier.Curve.EndPoint;
                var result = new SelneNo.Shapes.BezierShape(GeometryConverter2.FromDrawing(list), isClosed);
                return result;
            }
        }

        return null;
    }
}
