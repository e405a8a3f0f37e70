/*
 * Halves the absolute value of its low 32 bits while even, so 0 and 1 also return true.
 */
#nullable disable
using System;

internal static class PowerOfTwoChecker
{
  public static bool IsPowerOfTwo(ImageFormat2 value)
  {
    int ar = Math.Abs((int) (ulong) value);
    while (ar > 1)
    {
      if (ar % 2 != 0)
        break;
      ar >>= 1;
    }
    return ar <= 1;
  }
}
