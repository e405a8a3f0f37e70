/*
 * Wraps a List<T0>, allowing only appending, in-place reversal and copying out as an array.
 */
using System.Collections.Generic;

internal sealed class ReversibleList<T0>
{
	private List<T0> items;

	public ReversibleList()
	{
		items = new List<T0>();
	}

	public void Add(T0 item)
	{
		items.Add(item);
	}

	public void Reverse()
	{
		items.Reverse();
	}

	public T0[] ToArray()
	{
		return items.ToArray();
	}
}
