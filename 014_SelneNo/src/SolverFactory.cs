/*
 * Returns an EvictingCache built from the settings, entries and capacity only when the settings'
 * policy is its default value; any other policy throws NotSupportedException.
 */
using System;

internal static class SolverFactory
{
    public static BlockCache<T> CreateSolution<T>(QueueSettings settings, CacheEntry<T>[] entries, int capacity)
    {
        if (settings.GetPolicy() == default)
            return new EvictingCache<T>(settings, entries, capacity);
        throw new NotSupportedException(string.Format(StringDecoder.DecodeString(312923971), settings.GetPolicy()));
    }
}
