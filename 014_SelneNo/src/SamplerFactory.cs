/*
 * Creates an EvictingCache only when the options' policy is 0; any other policy throws
 * NotSupportedException naming that policy.
 */
using System;
using System.Text;

internal static class SamplerFactory
{
	public static BlockCache2<T> CreateSampler<T>(QueueOptions options, BufferSegment<T>[] segments, int capacity)
	{
		if ((int)options.GetPolicy() == 0)
		{
			return new EvictingCache<T>(options, segments, capacity);
		}
		throw new System.NotSupportedException(string.Format(StringTable.GetString(1522762520), options.GetPolicy()));
	}
}
