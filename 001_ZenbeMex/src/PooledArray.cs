/*
 * Wraps an array rented from a shared pool together with a range covering just the requested size,
 * and returns the array to the pool on Dispose. A zero size uses Array.Empty without renting.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal readonly struct PooledArray<T> : PixelList<T>, IDisposable
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly T[] items;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly ArrayRange<T> segment;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly PooledArray<T> Empty;

  static PooledArray()
  {
    PooledArray<T>.Empty = new PooledArray<T>(0);
  }

  private PooledArray(int size)
  {
    if (size == 0)
    {
      this.items = Array.Empty<T>();
      this.segment = ArrayRange<T>.Empty();
    }
    else
    {
      this.items = (T[]) ArrayBufferFactory<T>.GetInstance().Rent(size);
      // The range limits use to the first size elements of the rented array.
      this.segment = new ArrayRange<T>(this.items, 0, size);
    }
  }

  public T[] GetItems()
  {
    return this.items;
  }

  [SpecialName]
  public ArrayRange<T> Segment()
  {
    return this.segment;
  }

  public static PooledArray<T> Rent(int size)
  {
    return new PooledArray<T>(size);
  }

  public void Dispose()
  {
    // Empty arrays were never rented, so they are not returned. Copies of this struct share one
    // array, so only one of them should be disposed.
    if (this.GetItems().Length == 0)
      return;
    ArrayBufferFactory<T> factory = ArrayBufferFactory<T>.GetInstance();
    T[] array = this.GetItems();
    factory.Return(array, false);
  }
}
