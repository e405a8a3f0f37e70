/*
 * Static array helpers: filling and clearing ranges, copying rectangular regions between row-major
 * arrays or from a BinaryTarget into a byte buffer, element-wise equality tests, argument range
 * checks, typed clones, sub-array extraction, hex-string parsing and byte-sequence search. Both
 * region copiers intersect the two BlockRegions with BlockRegion.Intersect and then copy one row
 * at a time, so only the overlap is touched. The checks are chained: CheckArrayRange passes fixed
 * names to CheckRangeNamed, which calls CheckNotNull and CheckNonNegative. The methods keep no
 * shared state.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

[MarkerAttribute2]
internal static partial class ArrayChunking
{
  /// <summary>
  /// endIndex is exclusive, so nothing is written when beginIndex is at or past endIndex.
  /// </summary>
  public static void FillRange<T>(T[] array, T value, int beginIndex, int endIndex)
  {
    for (int index = beginIndex; index < endIndex; ++index)
      array[index] = value;
  }

  public static IEnumerable<ArraySegment<byte>> SegmentBytes(Array array, int buffSize, int beginIndex, int endIndex)
  {
    // The array, buffer size and index range go into a ByteSegmentEnumerator, which does the
    // segmenting.
    return new ArrayChunking.ByteSegmentEnumerator(-2)
    {
      n = array,
      b = buffSize,
      O = beginIndex,
      g = endIndex
    };
  }

  public static int GetElementSize(Type type)
  {
    if (!type.IsValueType)
      return IntPtr.Size;
    // char and bool get their managed sizes of 2 and 1, because Marshal.SizeOf reports marshaled
    // sizes for them that differ.
    if (type == typeof(char))
      return 2;
    return type == typeof(bool) ? 1 : type == typeof(decimal) ? 16 : Marshal.SizeOf(type);
  }

  public static T[] ResetArray<T>(T[] array) where T : struct
  {
    // Every element becomes default(T), and the same instance is returned so the call can be
    // chained.
    ArrayChunking.ClearRange<T>(array, 0, array.Length);
    return array;
  }

  public static void ClearRange<T>(T[] array, int index, int length) where T : struct
  {
    Array.Clear((Array) array, index, length);
  }

  public static void WriteRegionToStream(BinaryTarget src, BlockRegion srcRect, byte[] buffer, BlockRegion rect, long pixelSize)
  {
    if (src == null || buffer == null)
      throw new ArgumentNullException(src == null ? StringTable.d(2013459286) : StringTable.d(2013459303));
    // The source row stride, the destination row length and the required buffer length are derived
    // here and checked against both lengths before anything is copied.
    long srcStride = BinaryTarget.d(srcRect.c() * pixelSize) * 8L;
    long rowBytes = BinaryTarget.d(rect.c() * pixelSize);
    long dstStride = rowBytes * 8L;
    long requiredLength = rowBytes * rect.t();
    if (src.Length < srcStride * srcRect.t() || buffer.Length < requiredLength)
      throw new ArgumentException(StringTable.d(2013459270));
    BlockRegion region = BlockRegion.Intersect(srcRect, rect);
    long count = region.c() * pixelSize;
    for (int beginy = region.GetTop(); beginy < region.m(); ++beginy)
    {
      // For each row of the overlap, the source is positioned at that row and the overlap's left
      // edge. With srcRect top 10 and left 5, row 12, overlap left 7 and pixelSize 3, this gives 2
      // * srcStride + 6.
      long position = (beginy - srcRect.GetTop()) * srcStride + (region.GetLeft() - srcRect.GetLeft()) * pixelSize;
      src.Position = position;
      long buffOffset = (beginy - rect.GetTop()) * dstStride + (region.GetLeft() - rect.GetLeft()) * pixelSize;
      // buffOffset uses the same arithmetic, relative to rect, with the row length dstStride.
      src.mItWzDMnXYNIguNeCY(buffer, buffOffset, count);
    }
  }

  public static BlockRegion CopyRegion<T>(T[] src, BlockRegion srcRect, T[] dst, BlockRegion rect)
  {
    return ArrayChunking.CopyRegionArray((Array) src, srcRect, (Array) dst, rect);
  }

  public static BlockRegion CopyRegionArray(Array src, BlockRegion srcRect, Array dst, BlockRegion rect)
  {
    if (src == null || dst == null)
      throw new ArgumentNullException(StringTable.d(2013459224));
    // Each array must hold at least c() * t() elements of its own region.
    if (src.Length < srcRect.c() * srcRect.t() || dst.Length < rect.c() * rect.t())
      throw new ArgumentException(StringTable.d(2013459270));
    BlockRegion region = BlockRegion.Intersect(srcRect, rect);
    for (int row = region.GetTop(); row < region.m(); ++row)
    {
      // Indices are row-major, relative to each region's top-left corner, with c() as the row
      // length. If srcRect starts at (0,0) with c() 10, rect starts at row 2, column 3 with c() 4,
      // and the overlap starts there too, then row 2 gives srcIndex 23 and dstIndex 0.
      int srcIndex = (row - srcRect.GetTop()) * srcRect.c() + (region.GetLeft() - srcRect.GetLeft());
      int dstIndex = (row - rect.GetTop()) * rect.c() + (region.GetLeft() - rect.GetLeft());
      Array.Copy(src, srcIndex, dst, dstIndex, region.c());
    }
    // The overlap is returned so callers know which part was actually copied.
    return region;
  }

  [MarkerAttribute2]
  public static void CopyJagged<T>(T[][] src, T[][] dst)
  {
    // dst must be non-null and hold at least src.Length rows. Each row is copied into the existing
    // dst inner array, which must be at least as long as the src row.
    ArrayChunking.CheckArrayRange((Array) dst, 0, src.Length);
    for (int index = 0; index < src.Length; ++index)
    {
      T[] array1 = src[index];
      Array.Copy((Array) array1, (Array) dst[index], array1.Length);
    }
  }

  public static bool BytesEqual(byte[] array1, byte[] array2)
  {
    // A null array counts as empty, so null equals null and null equals a zero-length array.
    int length1 = array1 == null ? 0 : array1.Length;
    int length2 = array2 == null ? 0 : array2.Length;
    if (length1 != length2)
      return false;
    if (length1 > 0 && length2 > 0)
    {
      for (int index = 0; index < length1; ++index)
      {
        if ((int) array1[index] != (int) array2[index])
          return false;
      }
    }
    return true;
  }

  public static bool FloatsEqual(float[] arr1, float[] arr2)
  {
    int length1 = arr1 == null ? 0 : arr1.Length;
    int length2 = arr2 == null ? 0 : arr2.Length;
    if (length1 != length2)
      return false;
    if (length1 > 0 && length2 > 0)
    {
      for (int index = 0; index < length1; ++index)
      {
        // Elements are compared with !=, so any NaN makes the arrays unequal, while 0 and -0
        // compare equal.
        if ((double) arr1[index] != (double) arr2[index])
          return false;
      }
    }
    return true;
  }

  public static bool ElementsEqual(ColorMap2[] array1, ColorMap2[] array2)
  {
    int length1 = array1 == null ? 0 : array1.Length;
    int length2 = array2 == null ? 0 : array2.Length;
    if (length1 != length2)
      return false;
    if (length1 > 0 && length2 > 0)
    {
      for (int index = 0; index < length1; ++index)
      {
        // Elements are compared with ColorMap2's == operator.
        if (!(array1[index] == array2[index]))
          return false;
      }
    }
    return true;
  }

  public static bool ArraysEqual<T>(T[] array1, T[] array2)
  {
    // Unlike the methods above, null equals only null here, and a null array never equals an empty
    // one.
    if ((object) array1 == (object) array2)
      return true;
    if (array1 == null || array2 == null || array1.Length != array2.Length)
      return false;
    // EqualityComparer<T>.Default uses IEquatable<T> when T implements it, and otherwise
    // Object.Equals.
    IEqualityComparer<T> equalityComparer = (IEqualityComparer<T>) EqualityComparer<T>.Default;
    for (int index = 0; index < array1.Length; ++index)
    {
      if (!equalityComparer.Equals(array1[index], array2[index]))
        return false;
    }
    return true;
  }

  public static bool ListsEqual<T>(IList<T> list1, IList<T> list2)
  {
    // Same rules as ArraysEqual, applied to any IList<T> through its indexer and Count.
    if ((object) list1 == (object) list2)
      return true;
    if (list1 == null || list2 == null || list1.Count != list2.Count)
      return false;
    IEqualityComparer<T> equalityComparer = (IEqualityComparer<T>) EqualityComparer<T>.Default;
    for (int index = 0; index < list1.Count; ++index)
    {
      if (!equalityComparer.Equals(list1[index], list2[index]))
        return false;
    }
    return true;
  }

  public static bool RangesEqual<T>(T[] array, int startIndex1, int startIndex2, int range)
  {
    int index = startIndex1;
    int num = startIndex2;
    int length = range;
    if (array == null)
      throw new ArgumentNullException(StringTable.d(2013459215));
    if (index >= array.Length || index < 0)
      throw new ArgumentOutOfRangeException(StringTable.d(2013459442));
    if (num >= array.Length || num < 0)
      throw new ArgumentOutOfRangeException(StringTable.d(2013459409));
    // range must be positive, and both ranges must fit inside the array.
    if (length <= 0 || index + length > array.Length || num + length > array.Length)
      throw new ArgumentOutOfRangeException(StringTable.d(2013459389));
    // Identical start indices compare equal without reading any element.
    if (index == num)
      return true;
    for (int index1 = 0; index1 < length; ++index1)
    {
      // Elements are boxed and compared with Object.Equals, so a null element in the first range
      // throws. With {1,2,1,2}, starts 0 and 2 and range 2, the result is true.
      if (!((object) array[index + index1]).Equals((object) array[num + index1]))
        return false;
    }
    return true;
  }

  public static void CheckArrayRange(Array array, int offset, int length)
  {
    ArrayChunking.CheckRangeNamed(array, offset, length, StringTable.d(2013338662), StringTable.d(2013315618), StringTable.d(2013323160));
  }

  public static void CheckRangeNamed(
    Array array,
    int offset,
    int length,
    string arrayName,
    string offsetName,
    string lengthName)
  {
    ArrayChunking.CheckNotNull(array, arrayName);
    ArrayChunking.CheckNonNegative(length, lengthName);
    ArrayChunking.CheckNonNegative(offset, offsetName);
    // An offset equal to Length passes only when it is 0, so a zero-length array with offset 0 and
    // length 0 is accepted.
    if (array.Length <= offset && offset != 0)
      throw new ArgumentOutOfRangeException(offsetName, StringTable.d(2013459358));
    if (array.Length < offset + length)
      throw new ArgumentOutOfRangeException(lengthName, StringTable.d(2013459032));
  }

  public static void CheckNonNegative(int arg, string name)
  {
    if (arg < 0)
      throw new ArgumentOutOfRangeException(name, StringTable.d(2013458948));
  }

  public static void CheckNonNegativeLong(long arg, string name)
  {
    if (arg < 0L)
      throw new ArgumentOutOfRangeException(name, StringTable.d(2013458948));
  }

  public static void CheckNotNull(Array arg, string name)
  {
    if (arg == null)
      throw new ArgumentNullException(name);
  }

  public static byte[] CloneBytes(byte[] array)
  {
    byte[] objArray = (byte[]) null;
    if (array != null)
    {
      objArray = new byte[array.Length];
      // A null input returns null. Buffer.BlockCopy counts bytes, so the clones of wider types
      // below multiply the length by the element size: 2 for short and ushort, 4 for int, uint and
      // float, 8 for double.
      Buffer.BlockCopy((Array) array, 0, (Array) objArray, 0, array.Length);
    }
    return objArray;
  }

  public static short[] CloneShorts(short[] array)
  {
    short[] numArray = (short[]) null;
    if (array != null)
    {
      numArray = new short[array.Length];
      Buffer.BlockCopy((Array) array, 0, (Array) numArray, 0, array.Length * 2);
    }
    return numArray;
  }

  public static ushort[] CloneUShorts(ushort[] array)
  {
    ushort[] numArray = (ushort[]) null;
    if (array != null)
    {
      numArray = new ushort[array.Length];
      Buffer.BlockCopy((Array) array, 0, (Array) numArray, 0, array.Length * 2);
    }
    return numArray;
  }

  public static int[] CloneInts(int[] array)
  {
    int[] numArray = (int[]) null;
    if (array != null)
    {
      numArray = new int[array.Length];
      Buffer.BlockCopy((Array) array, 0, (Array) numArray, 0, array.Length * 4);
    }
    return numArray;
  }

  public static uint[] CloneUInts(uint[] array)
  {
    uint[] numArray = (uint[]) null;
    if (array != null)
    {
      numArray = new uint[array.Length];
      Buffer.BlockCopy((Array) array, 0, (Array) numArray, 0, array.Length * 4);
    }
    return numArray;
  }

  public static sbyte[] CloneSBytes(sbyte[] arr)
  {
    sbyte[] numArray = (sbyte[]) null;
    if (arr != null)
    {
      numArray = new sbyte[arr.Length];
      Buffer.BlockCopy((Array) arr, 0, (Array) numArray, 0, arr.Length);
    }
    return numArray;
  }

  public static float[] CloneFloats(float[] array)
  {
    float[] numArray = (float[]) null;
    if (array != null)
    {
      numArray = new float[array.Length];
      Buffer.BlockCopy((Array) array, 0, (Array) numArray, 0, array.Length * 4);
    }
    return numArray;
  }

  public static double[] CloneDoubles(double[] array)
  {
    double[] numArray = (double[]) null;
    if (array != null)
    {
      numArray = new double[array.Length];
      Buffer.BlockCopy((Array) array, 0, (Array) numArray, 0, array.Length * 8);
    }
    return numArray;
  }

  public static unsafe void CopyDoublePointer(double* src, double* dst, int size)
  {
    // A null source returns without copying. Otherwise exactly size doubles are copied forward, so
    // the caller must make sure both blocks hold that many.
    if ((IntPtr) src == IntPtr.Zero)
      return;
    for (int index = 0; index < size; ++index)
      *dst++ = *src++;
  }

  public static T[] SubArray<T>(T[] array, int startIndex, int length)
  {
    if (array == null)
      throw new ArgumentNullException(StringTable.d(2013459168));
    // startIndex must fall inside the array and length must be positive, so an empty array or a
    // zero length always throws.
    if (startIndex >= array.Length || startIndex < 0)
      throw new ArgumentOutOfRangeException(StringTable.d(2013459159));
    if (length <= 0 || startIndex + length > array.Length)
      throw new ArgumentOutOfRangeException(StringTable.d(2013459389));
    T[] objArray = new T[length];
    Array.Copy((Array) array, startIndex, (Array) objArray, 0, objArray.Length);
    return objArray;
  }

  internal static byte[] HexToBytes(string hexString)
  {
    // Two characters make one byte, so a trailing odd character is ignored. "0AFF" gives {10,
    // 255}, and a character that is not hex makes Convert.ToByte throw.
    int length = hexString.Length / 2;
    byte[] numArray = new byte[length];
    for (int index = 0; index < length; ++index)
      numArray[index] = Convert.ToByte(hexString.Substring(index * 2, 2), 16);
    return numArray;
  }

  internal static int[] HexToInts(string hexString, int sizeOfOneInt)
  {
    // Each int takes sizeOfOneInt characters. "00FF0010" with size 4 gives {255, 16}, and
    // "FFFFFFFF" with size 8 gives -1.
    int length = hexString.Length / sizeOfOneInt;
    int[] numArray = new int[length];
    for (int index = 0; index < length; ++index)
      numArray[index] = Convert.ToInt32(hexString.Substring(index * sizeOfOneInt, sizeOfOneInt), 16);
    return numArray;
  }

  public static bool ContainsSequence(byte[] largeArray, int largeArrayEffectiveSize, byte[] smallArray)
  {
    if (smallArray == null || largeArray == null)
      return false;
    if (smallArray.Length == 0 || largeArrayEffectiveSize < smallArray.Length)
      return false;
    // The search is a plain scan over only the first largeArrayEffectiveSize bytes. With
    // {1,2,3,4}, effective size 3 and {3,4}, only starts 0 and 1 are tried, so the result is
    // false.
    for (int index1 = 0; index1 <= largeArrayEffectiveSize - smallArray.Length; ++index1)
    {
      int index2 = 0;
      while (index2 < smallArray.Length && (int) largeArray[index1 + index2] == (int) smallArray[index2])
        ++index2;
      if (index2 == smallArray.Length)
        return true;
    }
    return false;
  }
}
