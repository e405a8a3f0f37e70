/*
 * Holds an integer limit and a timeout, both fixed once the constructor sets them.
 */
using System;

internal sealed class CacheOptions
{
	public readonly int Limit;

	public readonly TimeSpan Timeout;

	public CacheOptions(int limit, TimeSpan timeout)
	{
		Timeout = timeout;
		Limit = limit;
	}
}
