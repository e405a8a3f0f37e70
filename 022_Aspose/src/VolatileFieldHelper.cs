/*
 * Each LoadVolatile overload replaces the referenced variable with the current volatileSource
 * value, narrowed to its type, and writes that value back to volatileSink; the incoming value is
 * not read. ClearArray zeroes a range through Array.Clear, and its one-argument form spans the
 * length of dimension 0.
 */
using System;

internal static class VolatileFieldHelper
{
  private static volatile int volatileSource;
  private static volatile int volatileSink;

  public static void LoadVolatile(ref byte value)
  {
    value = (byte) VolatileFieldHelper.volatileSource;
    VolatileFieldHelper.volatileSink = value;
  }

  public static void LoadVolatile(ref int value)
  {
    value = VolatileFieldHelper.volatileSource;
    VolatileFieldHelper.volatileSink = value;
  }

  public static void LoadVolatile(ref long value)
  {
    value = VolatileFieldHelper.volatileSource;
    VolatileFieldHelper.volatileSink = (int) value;
  }

  public static void LoadVolatile(ref char value)
  {
    value = (char) VolatileFieldHelper.volatileSource;
    VolatileFieldHelper.volatileSink = value;
  }

  public static void ClearArray(Array array, int index, int length) => Array.Clear(array, index, length);

  public static void ClearArray(Array array) => VolatileFieldHelper.ClearArray(array, 0, array.GetLength(0));
}
