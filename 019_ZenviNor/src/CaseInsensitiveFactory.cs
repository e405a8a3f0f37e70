/// <summary>
/// Builds string-keyed dictionaries whose key lookups ignore letter case by ordinal comparison.
/// </summary>
internal static class CaseInsensitiveFactory
{
	public static System.Collections.Generic.Dictionary<string, TValue> CreateCaseInsensitiveDictionary<TValue>()
	{
		return new System.Collections.Generic.Dictionary<string, TValue>(System.StringComparer.OrdinalIgnoreCase);
	}
}
