/*
 * Static helpers for argument handling: a debug-only assertion, a builder for out-of-range
 * exceptions, text formatting for values, and an ordering for byte arrays.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

#nullable disable

internal static class Guard
{
  /// <summary>
  /// Calls are dropped at compile time unless DEBUG is defined.
  /// </summary>
  [Conditional("DEBUG")]
  public static void AssertCondition([DoesNotReturnIf(false)] bool condition, string message)
  {
  }

  public static ArgumentOutOfRangeException CreateArgumentOutOfRange(string paramName, object actualValue, string message)
  {
    string message1 = message + Environment.NewLine + StringHelpers.Format(ResourceStrings2.GetString(-922958814), (IFormatProvider) CultureInfo.InvariantCulture, actualValue);
    return new ArgumentOutOfRangeException(paramName, message1);
  }

  public static string FormatObject(object value)
  {
    if (value == null)
      return ResourceStrings2.GetString(-922958842);
    if (!(value is string str))
      return value.ToString();
    // Strings get the same resource text on both sides, and null maps to its own resource text.
    return ResourceStrings2.GetString(-923309250) + str + ResourceStrings2.GetString(-923309250);
  }

  public static int CompareBytes(byte[] left, byte[] right)
  {
    int length = left.Length;
    // Length decides first, so a shorter array sorts before a longer one regardless of contents.
    // Example: {9} < {1, 0}, and {1, 2} < {1, 3}.
    int result = length.CompareTo(right.Length);
    if (result != 0)
      return result;
    for (int index = 0; index < left.Length; ++index)
    {
      int byteResult = left[index].CompareTo(right[index]);
      if (byteResult != 0)
        return byteResult;
    }
    return 0;
  }
}
