/*
 * Gives each distinct name, or each pair of names, a generated numbered name. Keys are compared
 * after lower-casing, so different casings share one result. Single names and pairs keep separate
 * dictionaries, so each numbering starts at 1 and goes up by one for each new key.
 */
using System.Collections.Generic;

internal sealed class NameMapper {
	private readonly Dictionary<string, string> shortNames = [];
	private readonly Dictionary<string, string> pairNames = [];

	internal string GetShortName(string name) {
		var key = name.ToLowerInvariant();
		if (!shortNames.TryGetValue(key, out var value)) {
			// The number is the count of names already mapped plus one: the first new name gets
			// Format(1) and the second gets Format(2).
			value = StringTable2.Lookup(-2076320939) + NumberFormatter3.Format(shortNames.Count + 1);
			shortNames.Add(key, value);
		}

		return value;
	}

	internal string GetPairName(string first, string second) {
		// Joins the two names with a separator before lower-casing, so the same pair in different
		// case maps to the same result.
		var text = first + StringTable2.Lookup(-2076957806) + second;
		var key = text.ToLowerInvariant();
		if (!pairNames.TryGetValue(key, out var value)) {
			value = StringTable2.Lookup(-2076320954) + NumberFormatter3.Format(pairNames.Count + 1);
			pairNames.Add(key, value);
		}

		return value;
	}
}
