/*
 * Culture-independent single-character case mapping, plus a test for the Unicode private-use
 * category.
 */
using System.Globalization;

internal static class CharCase
{
  public static char ToUpperInvariantChar(char c) => char.ToUpper(c, CultureInfo.InvariantCulture);

  public static char ToLowerInvariantChar(char c) => char.ToLower(c, CultureInfo.InvariantCulture);

  public static bool IsPrivateUseChar(char c)
  {
    return char.GetUnicodeCategory(c) == UnicodeCategory.PrivateUse;
  }
}
