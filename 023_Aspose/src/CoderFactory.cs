/*
 * Returns an EvictingCache over the items when options.mbx() is 0, and throws
 * NotSupportedException for any other value.
 */
using System;

internal static class CoderFactory
{
	public static CacheBase<T> Create<T>(CacheOptions options, CacheItem<T>[] items, int capacity)
	{
		if (options.mbx() == 0)
		{
			return new EvictingCache<T>(options, items, capacity);
		}
		throw new NotSupportedException(string.Format(ResourceStrings.GetString(-1405848699), options.mbx()));
	}
}
