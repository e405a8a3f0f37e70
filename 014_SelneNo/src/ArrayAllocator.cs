using System;

/// <summary>
/// Provides <see cref="Array"/> allocation.
/// </summary>
internal sealed class ArrayAllocator : ArrayFactoryBase
{
    /// <summary>
    /// Allocates <see cref="Array"/> of T.
    /// </summary>
    /// <typeparam name="T">The type of <see cref="Array"/> elements.</typeparam>
    /// <param name="length">The length of array.</param>
    public T[] AllocateArray<T>(long length)
    {
        // Only byte arrays reject a non-positive length. Other element types pass it straight to
        // the allocation below.
        if (typeof(T) == typeof(byte))
        {
            if (length <= 0)
            {
                throw new ArgumentOutOfRangeException(
                    "length",
                    "Length must be greater than zero");
            }
        }

        var len = length;
        T[] array = null;
        var step = 2;
        // After each failure the length is divided by a divisor that doubles every round. The
        // returned array may therefore be shorter than requested, so callers must check its
        // Length. E.g. 1000 tries 500, 125, 15, then 1, then rethrows.
        while (array == null)
        {
            try
            {
                // Going over the configured limit takes the same shrinking path as a real
                // out-of-memory failure.
                if (ArrayUtils.GetAllocationLimit() > 0 && len > ArrayUtils.GetAllocationLimit())
                {
                    throw new OutOfMemoryException();
                }
                array = new T[len];
            }
            catch (OutOfMemoryException)
            {
                var newLen = len / step;
                // Becomes 1 rather than 0, so a single element is tried before giving up.
                if (len > 1 && newLen == 0) newLen = 1;
                len = newLen;
                step <<= 1;

                if (len == 0)
                {
                    throw;
                }
            }
        }
        return array;
    }

    /// <summary>
    /// Allocates the <see cref="SizedBuffer{T}"/> with specified width and height.
    /// </summary>
    /// <typeparam name="T">The type of element.</typeparam>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <returns>
    /// A newly allocated <see cref="SizedBuffer{T}"/>.
    /// </returns>
    public SizedBuffer<T> AllocateMatrix<T>(int width, int height)
    {
        T[] array = null;
        var step = 2;

        int heighStep = height;
        int widthStep = width;

        while (array == null)
        {
            try
            {
                var length = (long)widthStep * heighStep;
                if (length > int.MaxValue
                    || (BitmapAllocator.GetMaxPixelCount() > 0 && length > BitmapAllocator.GetMaxPixelCount()))
                {
                    throw new OutOfMemoryException();
                }
                array = new T[length];
            }
            catch (OutOfMemoryException)
            {
                // Height shrinks first. Once it reaches 1, the divisor restarts at 2 for width.
                // The returned buffer may be smaller than requested in either dimension.
                if (heighStep > 1)
                {
                    heighStep = heighStep / step;
                    if (heighStep <= 1)
                    {
                        heighStep = 1;
                        step = 1;
                    }
                }
                else if (widthStep > 1)
                {
                    widthStep = widthStep / step;
                    if (widthStep < 1)
                    {
                        widthStep = 1;
                    }
                }
                else
                {
                    throw;
                }

                step <<= 1;
            }
        }

        var res = new SizedBuffer<T>(widthStep, heighStep, array);
        return res;
    }

    /// <summary>
    /// Determines whether the specified offset lies within the allowed array range.
    /// </summary>
    /// <param name="offset">The offset.</param>
    /// <returns>
    ///   <c>true</c> if the offset is below three quarters of <see cref="int.MaxValue"/>; otherwise, <c>false</c>.
    /// </returns>
    public bool IsBeforeEpochLimit(ulong offset)
    {
        // int.MaxValue * 0.75 is about 1,610,612,735, and the comparison is made in double.
        return offset < int.MaxValue * 0.75;
    }
}
