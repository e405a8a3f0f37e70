/// <summary>
/// Rounds ints up to powers of two by testing, taking a ceiling base-2 logarithm and shifting.
/// </summary>
internal sealed class PowerOfTwoHelper
{
  /// <summary>
  /// x &amp; (x - 1) clears the lowest set bit, leaving 0 only when exactly one bit was set; zero
  /// and negatives fail the first test.
  /// </summary>
  public static bool IsPowerOfTwo(int x) => x > 0 && (x & x - 1) == 0;

  /// <summary>
  /// A binary search over thresholds returns the smallest n with 2^n &gt;= x, such as 7 for 100.
  /// Values up to 1, including zero and negatives, give 0, and values above 2^30 give 31.
  /// </summary>
  public static int Log2Ceil(int x)
  {
    if (x <= 65536)
    {
      if (x <= 256)
      {
        if (x <= 16)
        {
          if (x <= 4)
          {
            if (x <= 2)
            {
              return x <= 1 ? 0 : 1;
            }
            return 2;
          }
          return x <= 8 ? 3 : 4;
        }
        if (x <= 64)
          return x <= 32 ? 5 : 6;
        return x <= 128 ? 7 : 8;
      }
      if (x <= 4096)
      {
        if (x <= 1024)
          return x <= 512 ? 9 : 10;
        return x <= 2048 ? 11 : 12;
      }
      if (x <= 16384)
        return x <= 8192 ? 13 : 14;
      return x <= 32768 ? 15 : 16;
    }
    if (x <= 16777216)
    {
      if (x <= 1048576)
      {
        if (x <= 262144)
          return x <= 131072 ? 17 : 18;
        return x <= 524288 ? 19 : 20;
      }
      if (x <= 4194304)
        return x <= 2097152 ? 21 : 22;
      return x <= 8388608 ? 23 : 24;
    }
    if (x <= 268435456)
    {
      if (x <= 67108864)
        return x <= 33554432 ? 25 : 26;
      return x <= 134217728 ? 27 : 28;
    }
    if (x <= 1073741824)
      return x <= 536870912 ? 29 : 30;
    return 31;
  }

  public static int ShiftToPowerOfTwo(int power)
  {
    // A power of 31 returns 0, so RoundUpToPowerOfTwo gives 0 for any x above 2^30.
    return power < 0 || power > 30 ? 0 : checked (1 << power);
  }

  public static int RoundUpToPowerOfTwo(int x)
  {
    if (PowerOfTwoHelper.IsPowerOfTwo(x))
      return x;
    return PowerOfTwoHelper.ShiftToPowerOfTwo(PowerOfTwoHelper.Log2Ceil(x));
  }
}
