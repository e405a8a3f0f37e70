internal sealed partial class ArrayUtility
{
    public const string ClassGuid = "fd9cb5ba-5b74-4c6f-93f3-1cce469f26f0";

    /// <summary>
    /// Only a positive value acts as a cap: AllocateArray and AllocateIntArray treat any request
    /// above it as an out-of-memory failure and shrink the request, while zero or a negative value
    /// disables the check.
    /// </summary>
    private static int bigArrayThreshold;

    private static bool forceGarbageCollectionForBigArrays;

    public static int GetBigArrayThreshold()
    {
        int result = ArrayUtility.bigArrayThreshold;
        return result;
    }

    public static void SetBigArrayThreshold(int value)
    {
        ArrayUtility.bigArrayThreshold = value;
    }

    public static bool ForceGarbageCollectionForBigArrays
    {
        get
        {
            bool result = ArrayUtility.forceGarbageCollectionForBigArrays;
            return result;
        }
        set
        {
            ArrayUtility.forceGarbageCollectionForBigArrays = value;
        }
    }

    /// <summary>
    /// This is an iterator, so nothing runs until enumeration starts. For example, length 10 and
    /// chunkSize 4 yield chunks of 4, 4 and 2 elements, and length 0 yields nothing.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<int[]> SplitIntoChunks(System.Collections.Generic.IList<int> list, int startIndex, int length, int chunkSize)
    {
        int bufferSize = System.Math.Min(length, chunkSize);
        int[] buffer = new int[bufferSize];
        int remaining = length;
        int position = startIndex;
        while ((remaining > 0))
        {
            int currentCount = System.Math.Min(bufferSize, remaining);
            remaining -= currentCount;
            // A count smaller than the buffer only happens when fewer than bufferSize elements
            // remain, so only the final short chunk gets a fresh array.
            if ((currentCount != buffer.Length))
            {
                buffer = new int[currentCount];
            }

            ArrayUtility.Copy<int>(list, position, buffer, 0, currentCount);
            position += currentCount;
            // Every full chunk is the same array instance, overwritten on the next step, so a
            // caller that keeps chunks must copy each one before moving on.
            yield return buffer;
        }
    }

    /// <summary>
    /// Arrays implement IList&lt;T&gt;, so these CopyBytes and CopyInts overloads differ only in
    /// parameter types and all forward to Copy&lt;T&gt;.
    /// </summary>
    public static void CopyBytes(byte[] source, long sourceOffset, System.Collections.Generic.IList<byte> destination, long destinationOffset, long dataSize)
    {
        ArrayUtility.Copy<byte>(source, sourceOffset, destination, destinationOffset, dataSize);
    }

    public static void CopyBytes(System.Collections.Generic.IList<byte> source, long sourceOffset, byte[] destination, long destinationOffset, long dataSize)
    {
        ArrayUtility.Copy<byte>(source, sourceOffset, destination, destinationOffset, dataSize);
    }

    public static void CopyBytes(System.Collections.Generic.IList<byte> source, long sourceOffset, System.Collections.Generic.IList<byte> destination, long destinationOffset, long dataSize)
    {
        ArrayUtility.Copy<byte>(source, sourceOffset, destination, destinationOffset, dataSize);
    }

    public static void CopyInts(int[] source, long sourceOffset, System.Collections.Generic.IList<int> destination, long destinationOffset, long dataSize)
    {
        ArrayUtility.Copy<int>(source, sourceOffset, destination, destinationOffset, dataSize);
    }

    public static void CopyInts(System.Collections.Generic.IList<int> source, long sourceOffset, System.Collections.Generic.IList<int> destination, long destinationOffset, long dataSize)
    {
        ArrayUtility.Copy<int>(source, sourceOffset, destination, destinationOffset, dataSize);
    }

    /// <summary>
    /// The result may be shorter than count, so callers must read result.Length. For example, with
    /// count 100 and threshold 30, 100 fails, 100/2 = 50 fails, then 50/4 = 12 succeeds, because
    /// the divisor doubles after each failure.
    /// </summary>
    public static byte[] AllocateArray(long count)
    {
        // Zero is rejected here, while the generic AllocateArray<T> accepts it.
        if ((count <= 0))
        {
            throw new System.ArgumentOutOfRangeException(ResourceStrings.abpd(-1713828803), ResourceStrings.abpd(-1713828816));
        }

        long size = count;
        byte[] result = null;
        int divisor = 2;
        while ((result == null))
        {
            try
            {
                // Going over the threshold throws a synthetic OutOfMemoryException so that it
                // follows the same shrinking path as a real allocation failure.
                if (((ArrayUtility.GetBigArrayThreshold() > 0) 
                            && (size > ArrayUtility.GetBigArrayThreshold())))
                {
                    throw new System.OutOfMemoryException();
                }

                result = new byte[size];
            }
            catch (System.OutOfMemoryException)
            {
                // A size above 1 that would divide down to 0 is clamped to 1, so one last
                // single-element attempt is made before giving up. For example, size 3 with
                // divisor 4 becomes 1.
                long newSize = size / divisor;
                if (((size > 1) 
                            && (newSize == 0)))
                {
                    newSize = 1;
                }

                size = newSize;
                divisor *= 2;
                if ((size == 0))
                {
                    // Once a size of 1 fails, 1/divisor is 0, so the original OutOfMemoryException
                    // is rethrown to the caller.
                    throw;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Unlike the byte version, this makes one attempt with no threshold check and no shrinking.
    /// Zero gives an empty array, and on failure a new OutOfMemoryException is thrown whose message
    /// ends with the requested count.
    /// </summary>
    public static T[] AllocateArray<T>(long count)
    {
        if ((count < 0))
        {
            throw new System.ArgumentOutOfRangeException(ResourceStrings.abpd(-1713828407), ResourceStrings.abpd(-1713828816));
        }

        long size = count;
        try
        {
            return new T[size];
        }
        catch (System.OutOfMemoryException)
        {
            throw new System.OutOfMemoryException((ResourceStrings.abpd(-1713828356) + count.ToString()));
        }
    }

    public static void CopyArray(System.Array source, System.Array destination, long length)
    {
        System.Array.Copy(source, destination, length);
    }

    public static void CopyArray(System.Array source, long sourceIndex, System.Array destination, long destinationIndex, long length)
    {
        System.Array.Copy(source, sourceIndex, destination, destinationIndex, length);
    }

    /// <summary>
    /// A plain array is tried first. If it cannot be allocated, an hrt&lt;T&gt; built from the
    /// count as a long, with bmhp(true) called on it, is returned instead, so callers should only
    /// rely on the IList&lt;T&gt; interface.
    /// </summary>
    public static System.Collections.Generic.IList<T> AllocateList<T>(int count)
    {
        try
        {
            return new T[count];
        }
        catch (System.OutOfMemoryException)
        {
            hrt<T> list = new hrt<T>((long)count);
            list.bmhp(true);
            return list;
        }
    }

    /// <summary>
    /// Plain arrays do not implement IDisposable, so for them this does nothing. That makes it
    /// usable on any list returned by AllocateList.
    /// </summary>
    public static void DisposeIfDisposable<T>(System.Collections.Generic.IList<T> collection)
    {
        System.IDisposable disposable = (collection as System.IDisposable);
        if ((disposable != null))
        {
            disposable.Dispose();
        }
    }

    /// <summary>
    /// The implicit conversion returns the same array object, so writes through the list change the
    /// array.
    /// </summary>
    public static System.Collections.Generic.IList<int> AsIList(int[] array)
    {
        System.Collections.Generic.IList<int> list = array;
        return list;
    }

    public static System.Collections.Generic.IList<float> AsIList(float[] array)
    {
        System.Collections.Generic.IList<float> list = array;
        return list;
    }

    public static void Copy<T>(System.Collections.Generic.IList<T> source, System.Collections.Generic.IList<T> destination, long dataSize)
    {
        ArrayUtility.Copy<T>(source, 0, destination, 0, dataSize);
    }

    public static void FillList<T>(System.Collections.Generic.IList<T> source, T value)
    {
        // Passing 0 and source.Count makes the ranged overload cover the whole list; a null source
        // fails when Count is read.
        ArrayUtility.FillList(source, value, 0, source.Count);
    }

    /// <summary>
    /// RawBuffer&lt;T&gt;.bdnu() is tried first, and a direct cast to T[] is the fallback. Null
    /// comes back when neither gives an array, and the ref argument itself is never reassigned.
    /// </summary>
    public static T[] ExtractArray<T>(ref System.Collections.Generic.IList<T> list)
    {
        RawBuffer<T> buffer = (list as RawBuffer<T>);
        T[] array = (buffer != null) 
                    ? buffer.bdnu() 
                    : null;
        if ((array == null))
        {
            array = (list as T[]);
        }

        return array;
    }

    public static T[] ExtractArray<T>(ref RawBuffer<T> list)
    {
        T[] array = list.bdnu();
        return array;
    }

    /// <summary>
    /// The result is true exactly when bdnu() returned a non-null array, which is also the value
    /// left in the out parameter.
    /// </summary>
    public static bool TryGetBytes(RawBuffer<byte> list, out byte[] array)
    {
        array = list.bdnu();
        bool result = (array != null);
        return result;
    }

    public static bool TryGetInts(RawBuffer<int> list, out int[] array)
    {
        array = list.bdnu();
        bool result = (array != null);
        return result;
    }

    public static ulong SizeInBytes<T>(int count)
    {
        // Marshal.SizeOf gives the unmanaged size of T, which can differ from its managed size.
        // For example, int with count 10 gives 4 * 10 = 40.
        return ((ulong)System.Runtime.InteropServices.Marshal.SizeOf(typeof(T)) 
                    * (ulong)count);
    }

    /// <summary>
    /// This works like AllocateArray, but with no argument check. Size 0 returns an empty int
    /// array, because the threshold test 0 &gt; threshold is false and new int[0] succeeds.
    /// </summary>
    public static int[] AllocateIntArray(long size)
    {
        int divisor = 2;
        long currentSize = size;
        int[] result = null;
        while ((result == null))
        {
            try
            {
                if (((ArrayUtility.GetBigArrayThreshold() > 0) 
                            && (currentSize > ArrayUtility.GetBigArrayThreshold())))
                {
                    throw new System.OutOfMemoryException();
                }

                result = new int[currentSize];
            }
            catch (System.OutOfMemoryException)
            {
                long newSize = currentSize / divisor;
                if (((currentSize > 1) 
                            && (newSize == 0)))
                {
                    newSize = 1;
                }

                currentSize = newSize;
                divisor *= 2;
                if ((currentSize == 0))
                {
                    throw;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// There is no shrinking or threshold check here, so an allocation failure reaches the caller.
    /// </summary>
    public static int[] NewIntArray(long size)
    {
        int[] array = new int[size];
        return array;
    }

    /// <summary>
    /// row holds height lines of rowWidth bytes each, and the fragment is copied into expandedRow
    /// packed at a stride of the fragment's width. For example, with rowWidth 10 and a fragment at
    /// Left 2, Top 1 with Width 3 and Height 2, bytes 12–14 go to 0–2 and bytes 22–24 go to 3–5.
    /// </summary>
    public static byte[] CopyRegion(byte[] row, int rowWidth, int height, byte[] expandedRow, SelneNo.Rectangle fragment, bool usePaddingForRow)
    {
        int left = 0;
        int top = 0;
        int bottom = 0;
        left = fragment.Left;
        top = fragment.Top;
        bottom = fragment.Bottom;
        int right = fragment.Right;
        int width = fragment.Width;
        int fragmentHeight = fragment.Height;
        if ((((left == 0) 
                    && (right == rowWidth)) 
                    && ((top == 0) 
                    && (bottom == height))))
        {
            // When the fragment covers the whole image, either all rowWidth * height bytes are
            // copied into expandedRow, or row itself is returned. In that case the caller gets the
            // source buffer, not a separate copy.
            if (usePaddingForRow)
            {
                int totalSize = (rowWidth * height);
                System.Buffer.BlockCopy(row, 0, expandedRow, 0, totalSize);
            }
            else
            {
                expandedRow = row;
            }
        }
        else
        {
            if (((left == 0) 
                        && (right == rowWidth)))
            {
                // A full-width band is contiguous in row, so one BlockCopy starting at line top
                // replaces the per-line loop.
                int sourceOffset = (top * rowWidth);
                int byteCount = (width * fragmentHeight);
                System.Buffer.BlockCopy(row, sourceOffset, expandedRow, 0, byteCount);
            }
            else
            {
                int lineLength = width;
                int startOffset = ((top * rowWidth) 
                            + left);
                // Each line starts rowWidth bytes after the previous one in row, but only
                // lineLength bytes after it in expandedRow.
                for (int i = 0; (i < fragmentHeight); i = (i + 1))
                {
                    int lineOffset = (startOffset + (i * rowWidth));
                    System.Buffer.BlockCopy(row, lineOffset, expandedRow, (i * lineLength), lineLength);
                }
            }
        }

        return expandedRow;
    }

    /// <summary>
    /// The chunks are all held at once, so the whole amount must be available at the same time. For
    /// example, 5,000,000,000 is split into four chunks of 1073741824 and one of 705032704. Zero
    /// returns true without allocating anything. Dropping the references does not free the memory
    /// until the garbage collector runs.
    /// </summary>
    public static bool CanAllocate(ulong arraylength)
    {
        bool success = false;
        System.Collections.Generic.IList<byte[]> list = new System.Collections.Generic.List<byte[]>();
        try
        {
            // Requests are taken 1073741824 bytes at a time, so no single array has to hold the
            // whole amount.
            while ((arraylength != 0))
            {
                ulong size = arraylength;
                if ((size > 1073741824))
                {
                    size = 1073741824;
                }

                arraylength -= size;
                byte[] array = new byte[size];
                list.Add(array);
            }

            // This is reached only if every chunk was allocated. An OutOfMemoryException part way
            // through skips it and is swallowed by the empty catch, so the method returns false.
            success = true;
        }
        catch (System.OutOfMemoryException)
        {
        }
        finally
        {
            if ((list != null))
            {
                // Clearing each slot and then the list drops every reference to the test chunks,
                // whether or not the loop finished.
                for (int i = (list.Count - 1); (i >= 0); i--)
                {
                    list[i] = null;
                }

                list = null;
            }
        }

        bool result = success;
        return result;
    }

    /// <summary>
    /// The checks run in a fixed order: negative startIndex, negative count, null collection, then
    /// the end of the range. A null collection with a negative startIndex therefore reports
    /// startIndex. For example, with Count 5, start 3 and count 3, 6 &gt; 5 throws an
    /// ArgumentException.
    /// </summary>
    private static void ValidateRange<T>(System.Collections.Generic.IList<T> collection, int startIndex, int count)
    {
        if ((startIndex < 0))
        {
            throw new System.ArgumentOutOfRangeException(ResourceStrings.abpd(-1713828531), ResourceStrings.abpd(-1713828544));
        }
        else
        {
            if ((count < 0))
            {
                throw new System.ArgumentOutOfRangeException(ResourceStrings.abpd(-1713828599), ResourceStrings.abpd(-1713828548));
            }
            else
            {
                if ((collection == null))
                {
                    throw new System.ArgumentException(ResourceStrings.abpd(-1713828573), ResourceStrings.abpd(-1713831216));
                }
                else
                {
                    if (((startIndex + count) 
                                > collection.Count))
                    {
                        throw new System.ArgumentException(ResourceStrings.abpd(-1713774035), ResourceStrings.abpd(-1713831170));
                    }
                }
            }
        }
    }
}
