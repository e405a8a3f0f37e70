/*
 * Builds string-keyed dictionaries whose lookups ignore letter case, comparing ordinally without
 * culture rules.
 */
using System;
using System.Collections.Generic;

internal static class DictionaryFactory
{
	public static Dictionary<string, TValue> CreateCaseInsensitiveDictionary<TValue>()
	{
		return new Dictionary<string, TValue>(StringComparer.OrdinalIgnoreCase);
	}
}
