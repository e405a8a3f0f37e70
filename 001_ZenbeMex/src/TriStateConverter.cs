/*
 * Converts between bool and the three-state FontFlagValue, in which Undefined means no value.
 */
using System;

internal static class TriStateConverter
{
  public static FontFlagValue FromBool(bool value) => !value ? FontFlagValue.False : FontFlagValue.True;

  public static bool HasValue(FontFlagValue value) => value != FontFlagValue.Undefined;

  public static bool ToBool(FontFlagValue value)
  {
    // Undefined throws here; GetValueOrDefault checks HasValue first and returns its default
    // instead.
    return TriStateConverter.HasValue(value) ? value == FontFlagValue.True : throw new InvalidOperationException();
  }

  public static bool GetValueOrDefault(FontFlagValue value, bool defaultValue) => !TriStateConverter.HasValue(value) ? defaultValue : TriStateConverter.ToBool(value);
}
