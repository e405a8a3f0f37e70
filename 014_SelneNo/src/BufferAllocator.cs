using System;
using SelneNo;

/// <summary>
/// Pdf memory manager instance
/// </summary>
internal sealed class BufferAllocator : ArrayFactoryBase
{
    /// <summary>
    /// Calculates count of items resides in one block
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="numOfElements"></param>
    /// <returns></returns>
    public long GetMaxElementCount<T>(long numOfElements)
    {
      // Blocks hold at most 84000 bytes, so 4-byte elements give 21000 per block. A smaller
      // request returns its own count.
      int Size = GetBufferSize();
      int sizeT = SizeCalculator.GetTypeSize(typeof(T));
      return Math.Min(Size / sizeT, numOfElements);
    }

    /// <summary>
    /// Allocates chunk of continuosly allocated memory
    /// </summary>
    /// <param name="numOfElements"></param>
    /// <returns></returns>
    public T[] CreateArray<T>(long numOfElements)
    {
      long count = numOfElements;
      return new T[GetMaxElementCount<T>(count)];
    }

    public SizedBuffer<T> CreateMatrix<T>(int columns, int rows)
    {
      long numOfElements = (long)columns * rows;
      long requiredSize = numOfElements * SizeCalculator.GetTypeSize(typeof(T));
      int bufferSize = GetBufferSize();

      // Fits in one buffer, so the whole matrix is allocated at once.
      if (requiredSize <= bufferSize)
      {
        T[] data = new T[numOfElements];
        return new SizedBuffer<T>(columns, rows, data);
      }

      int size = bufferSize / SizeCalculator.GetTypeSize(typeof(T));
      // Otherwise a block holds whole rows: 21000 elements over 5000 columns gives 4 rows.
      int height = size / columns;
      if (height > 0)
      {
        T[] data = new T[size];
        return new SizedBuffer<T>(columns, height, data);
      }

      // No full row fits. Since size is below columns, size % columns equals size, giving a
      // partial single row.
      T[] data2 = new T[size];
      return new SizedBuffer<T>(size % columns, 1, data2);
    }

    /// <summary>
    /// Determines, whether array with the specified length can be allocated in a continuous manner
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public bool FitsInBuffer(ulong value)
    {
      ulong length = value;
      return length <= (ulong)GetBufferSize();
    }

    public RectangleTiler CreateTile<T>(Rectangle rectangle)
    {
      // Follows the same steps as CreateMatrix: the whole rectangle, then full-width strips, then
      // one partial row.
      long requiredSize = (long)rectangle.Width * rectangle.Height * SizeCalculator.GetTypeSize(typeof(T));
      int bufferSize = GetBufferSize();

      if (requiredSize <= bufferSize)
      {
        return new RectangleTiler(rectangle, rectangle.Width, rectangle.Height);
      }

      int size = bufferSize / SizeCalculator.GetTypeSize(typeof(T));
      int height = size / rectangle.Width;
      if (height > 0)
      {
        return new RectangleTiler(rectangle, rectangle.Width, height);
      }

      int width = size % rectangle.Width;
      return new RectangleTiler(rectangle, width, 1);
    }
    private int GetBufferSize()
    {
      // A positive allocation limit below 84000 lowers the cap. Zero, negative or larger limits
      // leave it at 84000, under the 85000-byte large object heap threshold.
      return ArrayUtils.GetAllocationLimit() > 0 && ArrayUtils.GetAllocationLimit() < 84000 ? ArrayUtils.GetAllocationLimit() : 84000;
    }
}
