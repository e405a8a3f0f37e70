/*
 * Pairs a key selector with an expected string; the two predicates compare each item's selected
 * key with that string, one ordinally and one ignoring case.
 */
using System;

[ScopeMarker]
internal static class KeyComparisons
{
	private sealed class KeyMatcher<T>
	{
		public KeySelector<T, string> KeySelector;

		public string ExpectedValue;

		internal bool EqualsIgnoreCase(T item)
		{
			return string.Equals(KeySelector(item), ExpectedValue, StringComparison.OrdinalIgnoreCase);
		}

		internal bool EqualsOrdinal(T item)
		{
			return string.Equals(KeySelector(item), ExpectedValue, StringComparison.Ordinal);
		}
	}
}
