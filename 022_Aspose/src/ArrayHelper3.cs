/*
 * Static helpers for the rest of the program that compare, format, search, fill and copy primitive
 * arrays. Each method is self-contained and shares no state. The AssertArrays and
 * ValidateSameLength methods report a mismatch by throwing InvalidOperationException.
 * DebuggerStepThrough makes the debugger step over these calls rather than into them.
 */
using System;
using System.Text;
using System.Collections;
using System.Diagnostics;

[DebuggerStepThrough]
internal static class ArrayHelper3
{
    /// <summary>
    /// Lengths are compared first, so the loop never indexes past the shorter array. A null
    /// argument fails on the first .Length access.
    /// </summary>
    public static bool ArraysEqual(char[] first, char[] second)
{
      if (first.Length != second.Length)
      {
        return false;
      }

      for (int i = 0 ; i < first.Length ; i++)
      {
        if (first[i] != second[i])
        {
          return false;
        }
      }

      return true;
    }

    public static bool ArraysEqual(byte[] first, byte[] second)
{
      if (first.Length != second.Length)
      {
        return false;
      }

      for (int i = 0 ; i < first.Length ; i++)
      {
        if (first[i] != second[i])
        {
          return false;
        }
      }

      return true;
    }

    public static bool ArraysEqual(int[] first, int[] second)
{
      if (first.Length != second.Length)
      {
        return false;
      }

      for (int i = 0 ; i < first.Length ; i++)
      {
        if (first[i] != second[i])
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Elements are compared with ==, so a NaN element never equals anything, not even NaN, and 0.0
    /// equals -0.0.
    /// </summary>
    public static bool ArraysEqual(float[] first, float[] second)
{
      if (first.Length != second.Length)
      {
        return false;
      }

      for (int i = 0 ; i < first.Length ; i++)
      {
        if (first[i] != second[i])
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// A null array gives a fixed text instead of throwing. Otherwise the whole array is formatted
    /// by the ranged overload.
    /// </summary>
    public static string ToHex(byte[] bytes)
{
      if (bytes == null)
      {
        return StringTable.DecodeString(2109585414);
      }

      return ToHex(bytes, 0, bytes.Length);
    }

    /// <summary>
    /// Formats length bytes starting at index i, each through the same format text. A length of
    /// zero or less gives an empty string. A range past the array's end throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static string ToHex(byte[] bytes, int i, int length)
{
      if (bytes == null)
      {
        return StringTable.DecodeString(2109585414);
      }

      StringBuilder sb = new StringBuilder();

      while (length > 0)
      {
        sb.AppendFormat(StringTable.DecodeString(2109585421), bytes[i]);
        i++;
        length--;
      }
      return sb.ToString();
    }

    /// <summary>
    /// The first flag puts the separator only between elements, so an empty array gives "[]". The
    /// capacity guesses about 10 characters per value. Each float is appended with the current
    /// culture's formatting.
    /// </summary>
    public static string FloatArrayToString(float[] array)
{
      StringBuilder sbuilder = new StringBuilder(array.Length * 10);
      sbuilder.Append('[');

      bool first = true;
      foreach (float temp1 in array)
      {
        float val = (float) temp1;
        if (!first)
        {
          sbuilder.Append(StringTable.DecodeString(2109500827));
        }
        else
        {
          first = false;
        }

        sbuilder.Append(val);
      }
      sbuilder.Append(']');

      return sbuilder.ToString();
    }

    /// <summary>
    /// Here high is a count, not an end index: the search covers arr[low] to arr[low + high - 1],
    /// which must be sorted ascending. A miss returns the bitwise complement of the insertion
    /// point. For {1,3,5}, low 0, high 3, val 4: mid 1 (3 &lt; 4) moves low2 to 2, mid 2 (5 &gt; 4)
    /// moves high2 to 1, the loop ends, and ~2 = -3 is returned.
    /// </summary>
    public static int BinarySearch(int[] arr, int low, int high, int val)
{
      int low2 = low;
      int high2 = low + high - 1;
      while (low2 <= high2)
      {
        int mid = (low2 + high2) >> 1;
        int mid_val = arr[mid];
        if (mid_val == val)
        {
          return mid;
        }
        else if (mid_val < val)
        {
          low2 = mid + 1;
        }
        else
        {
          high2 = mid - 1;
        }
      }
      return ~low2;
    }

    /// <summary>
    /// toindex is used as a count: bytes are written from array[fromindex] onward. For fromindex 2
    /// and toindex 3, indices 2, 3 and 4 are set.
    /// </summary>
    public static void Fill(byte[] array, byte val, int fromindex, int toindex)
{
      for (int i = 0 ; i < toindex; i++)
        array[i + fromindex] = val;
    }

    /// <summary>
    /// Compares only the first length elements, so both arrays need at least that many. A length of
    /// 0 returns true.
    /// </summary>
    public static bool ArraysEqualUpTo(byte[] buffer, byte[] buffer2, int length)
{

      for ( int i = 0 ; i < length ; i ++ )
        if ( buffer[i] != buffer2[i] )
          return false;

      return true;

    }

    /// <summary>
    /// The shared prefix is checked first, so a differing element is reported, with its index and
    /// both values, before any length mismatch.
    /// </summary>
    public static void AssertArraysEqual(char[] expected, char[] actual)
{
      int len = Math.Min(expected.Length, actual.Length);

      for (int i = 0 ; i < len ; i++)
      {
        if (expected[i] != actual[i])
        {
          throw new InvalidOperationException(string.Format(StringTable.DecodeString(2109585471), i, expected[i], actual[i]));
        }
      }

      if (expected.Length != actual.Length)
      {
        throw new InvalidOperationException(string.Format(StringTable.DecodeString(2109585514), expected.Length, actual.Length));
      }
    }

    public static void AssertArraysEqual(byte[] expected, byte[] actual)
{
      int len = Math.Min(expected.Length, actual.Length);

      for (int i = 0 ; i < len ; i++)
      {
        if (expected[i] != actual[i])
        {
          throw new InvalidOperationException(string.Format(StringTable.DecodeString(2109585471), i, expected[i], actual[i]));
        }
      }

      if (expected.Length != actual.Length)
      {
        throw new InvalidOperationException(string.Format(StringTable.DecodeString(2109585514), expected.Length, actual.Length));
      }
    }

    public static void AssertArraysEqual(short[] expected, short[] actual)
{
      int len = Math.Min(expected.Length, actual.Length);

      for (int i = 0 ; i < len ; i++)
      {
        if (expected[i] != actual[i])
        {
          throw new InvalidOperationException(string.Format(StringTable.DecodeString(2109585471), i, expected[i], actual[i]));
        }
      }

      if (expected.Length != actual.Length)
      {
        throw new InvalidOperationException(string.Format(StringTable.DecodeString(2109585514), expected.Length, actual.Length));
      }
    }

    /// <summary>
    /// An element passes when its absolute difference is at most delta. A NaN difference is never
    /// greater than delta, so it passes too.
    /// </summary>
    public static void AssertArraysApproxEqual(float[] expected, float[] actual, float delta)
{
      int len = Math.Min(expected.Length, actual.Length);

      for (int i = 0 ; i < len ; i++)
      {
        if (Math.Abs(expected[i] - actual[i]) > delta)
        {
          throw new InvalidOperationException(string.Format(StringTable.DecodeString(2109587386), i, expected[i], actual[i], delta));
        }
      }

      if (expected.Length != actual.Length)
      {
        throw new InvalidOperationException(string.Format(StringTable.DecodeString(2109585514), expected.Length, actual.Length));
      }
    }

    public static void ValidateSameLength(byte[] expected, byte[] actual)
{
      if (expected.Length != actual.Length)
      {
        throw new InvalidOperationException(string.Format(StringTable.DecodeString(2109585514), expected.Length, actual.Length));
      }
    }

    /// <summary>
    /// The result always has the requested length. If the source is shorter, the missing tail stays
    /// zero: a 3-byte source with length 5 yields its 3 bytes followed by 2 zeros.
    /// </summary>
    public static byte[] CopyPrefix(byte[] array, int length)
{
      byte[] temp = new byte[length];
      if (length > array.Length)
      {
        length = array.Length;
      }

      Array.Copy(array, temp, length);

      return temp;
    }

    /// <summary>
    /// Each element is unboxed as int, so a boxed value of any other type throws
    /// InvalidCastException.
    /// </summary>
    public static int[] ToIntArray(ArrayList arrayList)
{
      int[] bytes = new int[arrayList.Count];
      for (int i = 0 ; i < bytes.Length ; i++)
      {
        bytes[i] = (int) arrayList[i];
      }
      return bytes;
    }
}
