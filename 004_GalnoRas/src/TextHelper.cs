/*
 * Returns its string argument unchanged, including null.
 */
#nullable disable
[Metadata]
internal static class TextHelper
{
  public static string Identity(string inStr)
  {
    return inStr;
  }
}
