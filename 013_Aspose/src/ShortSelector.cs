/*
 * Selects order statistics from ushort buffers in place. QuickSelect repeatedly partitions around
 * a middle pivot and keeps only the side holding index k. HeapSelect keeps the j smallest of the
 * first i items in a max-heap. The constructor rejects options whose nxh() result is not a
 * HeapContext.
 */
#nullable disable
using System;

internal sealed class ShortSelector : ProcessorBase
{
  public ShortSelector(ColorSpaceOptions options) : base(options)
  {
    if (!(this.nxh() is HeapContext))
      throw new ArgumentException(StringTable.d(2013417040));
  }

  /// <summary>
  /// Returns the j-th smallest of ptr[0..i) and needs j &gt;= 1; for 5,1,4,2,3 with i=5 and j=2,
  /// the root goes 5, then 4, then 2, and 2 is returned.
  /// </summary>
  private static unsafe ushort HeapSelect(ushort* ptr, int i, int j)
  {
    for (int index = (j - 2) / 2; index >= 0; --index)
      ShortSelector.SiftDown(ptr, index, j);
    int index1;
    for (index1 = j; index1 < i; ++index1)
    {
      if ((int) ptr[index1] < (int) *ptr)
      {
        *ptr = ptr[index1];
        ShortSelector.SiftDown(ptr, 0, j);
      }
    }
    return *ptr;
  }

  private static unsafe void SiftDown(ushort* ptr, int i, int j)
  {
    while (true)
    {
      int num1 = (i << 1) + 1;
      int num2 = num1 + 1;
      int index = i;
      if (num1 < j && (int) ptr[num1] > (int) ptr[index])
        index = num1;
      if (num2 < j && (int) ptr[num2] > (int) ptr[index])
        index = num2;
      if (index != i)
      {
        ushort num3 = ptr[i];
        ptr[i] = ptr[index];
        ptr[index] = num3;
        i = index;
      }
      else
        break;
    }
  }

  private static unsafe ushort QuickSelect(ushort* ptr, int start, int end, int k)
  {
    ushort num1;
    while (true)
    {
      // The addition binds before the shift, so the pivot is ptr[(start+end)/2].
      num1 = ptr[start + end >> 1];
      int start1 = start;
      int index1 = start;
      int index2 = end;
      while (index1 <= index2)
      {
        ushort num2;
        if ((int) ptr[index1] < (int) num1)
        {
          num2 = ptr[index1];
          ptr[index1] = ptr[start1];
          ptr[start1] = num2;
          ++index1;
          ++start1;
        }
        else if ((int) ptr[index1] == (int) num1)
        {
          ++index1;
        }
        else
        {
          num2 = ptr[index1];
          ptr[index1] = ptr[index2];
          ptr[index2] = num2;
          --index2;
        }
      }
      // After partitioning, [start, start1) is below the pivot and [start1, index2] equals it, so
      // a k inside that equal band returns the pivot.
      if (k < start1)
      {
        end = start1 - 1;
      }
      else
      {
        if (k <= index2)
          break;
        start = index2 + 1;
      }
    }
    return num1;
  }
}
