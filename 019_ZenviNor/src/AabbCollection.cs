/*
 * Keeps IEventSink items in a non-generic CollectionBase list, allowing add and remove.
 */
using System.Collections;

internal sealed class AabbCollection : CollectionBase
{
	public void AddItem(IEventSink item)
	{
		List.Add(item);
	}

	public void RemoveItem(IEventSink item)
	{
		List.Remove(item);
	}
}
