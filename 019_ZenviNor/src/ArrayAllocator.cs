using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using ZenviNor;

/// <summary>
/// Memory allocator
/// </summary>
internal sealed class ArrayAllocator
{
    /// <summary>
    /// Zero means no limit; any other value is the largest element count tried.
    /// </summary>
    private static int MemoryAllocationLimit;

    private delegate T[] AllocateDelegate<T>(long attemptSize, bool throwEx);
    public static event EventHandler Allocating;

    /// <summary>
    /// Memory allocation limit
    /// </summary>
    /// <returns></returns>
    public static int GetAllocationLimit()
    {
        return MemoryAllocationLimit;
    }

    public static void SetAllocationLimit(int limit)
    {
        MemoryAllocationLimit = limit;
    }

    /// <summary>
    /// Calculates a size of memory in bytes to allocate size elements
    /// </summary>
    /// <typeparam name="T">Type of allocated elements</typeparam>
    /// <param name="size">Count of elements</param>
    /// <returns></returns>
    public static ulong GetByteSize<T>(int size)
    {
        var length = Marshal.SizeOf(typeof(T));
        // Multiplies in long so that large counts do not overflow int. Example: 4-byte elements
        // and 1000 items give 4000.
        return (ulong) (1L * length * size);
    }

    /// <summary>
    /// Copies a rectangular region of a buffer
    /// </summary>
    /// <param name="src">Source buffer</param>
    /// <param name="sourceStride">Row span of source buffer</param>
    /// <param name="sourceHeight">Row count of source buffer</param>
    /// <param name="destination">Target buffer</param>
    /// <param name="sourceHome">Region to copy within the source buffer</param>
    /// <param name="copyRectangleIsUsed">Specifies whether the whole buffer is copied instead of reused</param>
    /// <returns></returns>
    public static byte[] CopyRectangle(byte[] src, int sourceStride, int sourceHeight, byte[] destination, Rectangle sourceHome, bool copyRectangleIsUsed)
    {
        int destLeft, sourceTop, row;
        var right = sourceHome.Right;
        destLeft = sourceHome.Left;
        sourceTop = sourceHome.Top;
        int width, height, destinationStride;
        var bottom = sourceHome.Bottom;
        width = sourceHome.Width; height = sourceHome.Height; // origin sizes
        // The image has no margins, return it
        if (destLeft == 0 && right == sourceStride && sourceTop == 0 && bottom == sourceHeight)
        {
            if (copyRectangleIsUsed == true)
            {
                var size = sourceStride*sourceHeight;
                Buffer.BlockCopy(src, 0, destination, 0, size);
            }
            else destination = src;
            return destination;
        }

        // Optimized case - same length
        if (destLeft == 0 && right == sourceStride)
        {
            int srcOffset = sourceTop * sourceStride;
            int count = width * height; //Optimization
            Buffer.BlockCopy(src, srcOffset, destination, 0, count);
            return destination;
        }
        // Destination rows are packed with no padding, each as wide as the region.
        destinationStride = width;
        int offset = sourceTop * sourceStride + destLeft;
        for (int line = 0; line < height; line++)
        {
            row = offset + line * sourceStride;
            Buffer.BlockCopy(src, row, destination, line * destinationStride, destinationStride);
        }

        return destination;
    }

    public static bool CanAllocate(ulong size)
    {
        const int MAX_SIZE = 1073741824;
        var flag = false;
        var tempCollection= new System.Collections.Generic.List<byte[]>();
        try
        {   
            //max 1GB each
            while (size > 0)
            {
                ulong temp;
                if (size <= MAX_SIZE)
                    temp = size;
                else temp = MAX_SIZE;
                size -= temp;
                byte[] arr = new byte[temp];
                tempCollection.Add(arr);
            }
            flag = true;
        }
        catch (System.OutOfMemoryException)
        {
        }
        finally
        {
            for(int i = tempCollection.Count-1;i>=0;i--)
               tempCollection[i] =null;
             tempCollection = null;    
        }
        return flag;
    }

    private static T[] MpAttemptAlloc<T>(AllocateDelegate<T> allocationAttempt, long attemptSize, bool throwEx)
    {
        // Reports the caller two frames up to Allocating subscribers before the attempt.
        var attemptTrace = new StackFrame(2).GetMethod();
        if (Allocating != null)
        {
            Allocating(attemptTrace, EventArgs.Empty);
        }

        return allocationAttempt(attemptSize, throwEx);
    }

    private static T[] MpAllocateAlloc<T>(long size, bool throwEx)
    {
        if (size <= 0)
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923326926), ResourceStrings2.GetString(-923326969));
        var attempt = size;
        T[] buffer = null;
        int step = 2; //coefficient of step downgrading
        while(buffer == null)
        {
            try
            {
                // A request above a nonzero limit is treated as out of memory, so it shrinks like
                // a real failure.
                if ((GetAllocationLimit() != 0) && (attempt > GetAllocationLimit()))
                    throw new OutOfMemoryException();
                buffer = new T[attempt];
            }
            catch (OutOfMemoryException)
            {
                if(throwEx == true)
                    throw;
                // The divisor doubles each retry: 1000 becomes 500, then 125, then 15, then 0
                // which rises to 1; only a failure at size 1 rethrows.
                var newSize = attempt / step;
                if(attempt > 1 && newSize == 0)
                    newSize = 1;
                attempt = newSize; 
                step <<= 1;
                if (attempt == 0)
                    throw;
            }
        }
        
        return buffer;        
    }
}
