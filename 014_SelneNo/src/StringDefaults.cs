/*
 * Static string helpers: a mutable Prefix, a label read from StringTable, and a method that
 * appends an enum member's upper-cased name to text.
 */
using System;

[Label]
internal static class StringDefaults
{
  public static string Prefix = StringTable.GetString(1522678660);

  public static string GetLabel()
  {
    return StringTable.GetString(1522678522);
  }

  public static string AppendEnumName(object value, string text)
  {
    return text + Enum.GetName(value.GetType(), value).ToUpper();
  }
}
