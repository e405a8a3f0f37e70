/*
 * Cache that stores nothing: Set discards the value, TryGetValue always misses with a null value,
 * and GetKeys returns an empty array for any prefix. It is exposed through the shared Instance.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using GalnoRas.Conversion.Caching;

[DebuggerNonUserCode]
internal sealed class NullCache : ICache
{
	public static readonly NullCache Instance = new NullCache();

	public void Set(string key, object value)
	{
		// no action
	}

	public bool TryGetValue(string key, out object value)
	{
		value = null;
		return false;
	}

	public IEnumerable<string> GetKeys(string prefix)
	{
		return new string[0];
	}
}
