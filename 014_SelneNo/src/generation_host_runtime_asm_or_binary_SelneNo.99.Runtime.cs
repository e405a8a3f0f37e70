/// <summary>
/// Substring tests, optionally case-insensitive by upper-casing both strings, plus a non-empty
/// check.
/// </summary>
internal sealed class StringHelper
{
	internal static bool ContainsText(string itemA, string itemB, bool ignoreCase)
	{
		if (ignoreCase)
		{
			return itemA.ToUpper().Contains(itemB.ToUpper());
		}
		return itemA.Contains(itemB);
	}

	internal static bool IsNotEmpty(string a)
	{
		return !string.IsNullOrEmpty(a);
	}
}
