/*
 * Creates the item buffer for a source. Only FIFO processing order is supported, giving an
 * EvictingCache; any other order throws NotSupportedException.
 */
using System;

internal static class PixelQueueFactory 
{
	public static ItemBuffer<T> Create<T>(ImageSource3 source, BufferHolder<T>[] buffers, int capacity)
	{
		ProcessingOrder order = source.GetProcessingOrder();
		if (order == ProcessingOrder.Fifo)
		{
			return new EvictingCache<T>(source, buffers, capacity);
		}
		throw new NotSupportedException(string.Format(StringTable.DecodeString(2109688883), source.GetProcessingOrder()));
	}
}
