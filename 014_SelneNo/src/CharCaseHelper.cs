/*
 * Thin wrappers over char case conversion in the invariant culture, plus a test for the Unicode
 * private-use category.
 */
using System.Globalization;

internal static class CharCaseHelper
{
	public static char ToUpperInvariantChar(char c)
	{
		char result = char.ToUpper(c, CultureInfo.InvariantCulture);
		return result;
	}

	public static char ToLowerInvariantChar(char c)
	{
		char result = char.ToLower(c, CultureInfo.InvariantCulture);
		return result;
	}

	public static bool IsPrivateUseChar(char c)
	{
		bool result = char.GetUnicodeCategory(c) == UnicodeCategory.PrivateUse;
		return result;
	}
}
