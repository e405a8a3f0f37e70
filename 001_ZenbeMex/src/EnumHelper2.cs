/*
 * Computes and checks enum sizes and compares values that may be enums or ints.
 */
using System;

internal static class EnumHelper2
{
  public static int CheckEnumCount(Type enumType, int expectedCount)
  {
    int count = EnumHelper2.GetEnumCount(enumType);
    if (expectedCount != count)
      throw new ArgumentException("Mismatch in enum and flag count in enum " + enumType.FullName + ". EnumValues: " + expectedCount.ToString() + " AsposeValues: " + count.ToString());
    return expectedCount;
  }

  /// <summary>
  /// Returns the largest value plus one, not the number of members: values 0, 1 and 5 give 6. Each
  /// value is unboxed to int, so the enum's underlying type must be int.
  /// </summary>
  public static int GetEnumCount(Type enumType)
  {
    int max;
    max = int.MinValue;
    foreach (int value in Enum.GetValues(enumType))
    {
      if (value > max)
        max = value;
    }
    return max + 1;
  }

  public static bool AreEnumValuesEqual(object first, object second)
  {
    return ((first is Enum || first is int) && (second is Enum || second is int) ? ((int) first == (int) second ? 1 : 0) : (first.Equals(second) ? 1 : 0)) != 0;
  }
}
