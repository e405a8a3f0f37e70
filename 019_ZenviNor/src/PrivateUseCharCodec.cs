/*
 * Handles character and name conversions. It tests names for any of four marker substrings and
 * replaces a few exact names with others. It also shifts characters between the 0xF020–0xF0FF
 * block and 0x20–0xFF by an offset of 61440 (0xF000).
 */
using System.Text;

internal static class PrivateUseCharCodec
{
  public static bool HasSpecialMarker(string name)
  {
    if (0 <= name.IndexOf(ResourceStrings2.GetString(-923445162)))
      return true;
    if (0 <= name.IndexOf(ResourceStrings2.GetString(-923521165)))
      return true;
    if (0 <= name.IndexOf(ResourceStrings2.GetString(-923521212)))
      return true;
    return 0 <= name.IndexOf(ResourceStrings2.GetString(-923521196));
  }

  public static string NormalizeName(string name)
  {
    if (name == ResourceStrings2.GetString(-923521243))
      return ResourceStrings2.GetString(-923316577);
    if (name == ResourceStrings2.GetString(-923521238))
      return ResourceStrings2.GetString(-923522113);
    if (name == ResourceStrings2.GetString(-923521220))
      return ResourceStrings2.GetString(-923522113);
    // Five exact names are replaced, two of them with the same result, and every other name is
    // returned unchanged.
    return name == ResourceStrings2.GetString(-923521267) ? ResourceStrings2.GetString(-923530629) : (name == ResourceStrings2.GetString(-923310864) ? ResourceStrings2.GetString(-923521255) : name);
  }

  public static char StripPrivateUseOffset(char value)
  {
    if (PrivateUseCharCodec.IsPrivateUseChar(value))
      return (char) (ushort) ((uint) value - 61440U);
    return value;
  }

  public static string StripPrivateUseOffset(string value)
  {
    StringBuilder stringBuilder = new StringBuilder(value.Length);
    for (int index = 0; index < value.Length; ++index)
      stringBuilder.Append(PrivateUseCharCodec.StripPrivateUseOffset(value[index]));
    return stringBuilder.ToString();
  }

  public static bool IsPrivateUseChar(char value)
  {
    if ((int) value < 61472)
      return false;
    // The range is 61472 to 61695 inclusive, that is 0xF020 to 0xF0FF.
    return (int) value <= 61695;
  }

  public static char AddPrivateUseOffset(char value) => (char) (ushort) ((uint) value + 61440U);
}
