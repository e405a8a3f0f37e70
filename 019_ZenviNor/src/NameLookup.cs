/*
 * Maps a numeric code to a name through a caller-supplied dictionary, or, when that is null,
 * through a built-in table picked by kind.
 */
using System.Collections.Generic;

internal static class NameLookup
{
	public static string ToLookupName(this uint value, ItemKind2 kind, Dictionary<uint, string> names)
	{
		Dictionary<uint, string> dictionary = new Dictionary<uint, string>();
		if (names == null)
		{
			switch (kind)
			{
			case ItemKind2.Primary:
				dictionary = StatusCodeTables.PrimaryCodes;
				break;
			case ItemKind2.Secondary:
				dictionary = StatusCodeTables.SecondaryCodes;
				break;
			case ItemKind2.Tertiary:
				dictionary = StatusCodeTables.TertiaryCodes;
				break;
			}
		}
		else
		{
			dictionary = names;
		}
		// An unmatched kind leaves the empty dictionary, so every value falls through to the
		// formatted fallback below.
		if (dictionary.ContainsKey(value))
		{
			return dictionary[value];
		}
		return ResourceStrings2.GetString(-923273172) + value.ToString(ResourceStrings2.GetString(-923273165));
	}
}
