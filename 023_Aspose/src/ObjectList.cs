/*
 * A CollectionBase list with typed Add and Remove methods for IValidatable2 items.
 */
using System.Collections;

sealed class ObjectList : CollectionBase
{
	public ObjectList()
	{ }

	public void Add(IValidatable2 item)
	{
		List.Add(item);
	}

	public void Remove(IValidatable2 item)
	{
		List.Remove(item);
	}
}
