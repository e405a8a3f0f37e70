/*
 * Builds a BoundedCache over the given chunks and capacity. Only eviction policy 0 is accepted;
 * any other value throws NotSupportedException with the policy formatted into the message.
 */
using System;
using System.Text;

internal static class SectionReaderFactory
{
    public static ItemBuffer<T> CreateReader<T>(QueueSettings settings, ChunkBuffer<T>[] chunks, int capacity)
    {
        if (settings.GetEvictionPolicy() != 0)
            throw new System.NotSupportedException(string.Format(ResourceStrings2.GetString(-923755461), (object)settings.GetEvictionPolicy()));
        return new BoundedCache<T>(settings, chunks, capacity);
    }
}
