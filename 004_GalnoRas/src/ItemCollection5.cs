using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Read-only wrapper around a list of layout entities
/// </summary>
internal sealed class ItemCollection5<T> : IEnumerable<T>, IEnumerable where T : LayoutEntity2
{
	private readonly List<T> _items;

	/// <summary>
	/// The list is kept by reference, not copied. Later changes by its owner show through this
	/// wrapper, and a null list fails on first use.
	/// </summary>
	internal ItemCollection5(List<T> list)
	{ _items = list; }

	/// <summary>
	/// Gets list enumerator
	/// </summary>
	/// <returns>The list enumerator</returns>
	IEnumerator IEnumerable.GetEnumerator()
	{
		return _items.GetEnumerator();
	}


	/// <summary>
	/// Gets list enumerator
	/// </summary>
	/// <returns>The list enumerator</returns>
	IEnumerator<T> IEnumerable<T>.GetEnumerator()
	{
		return _items.GetEnumerator();
	}


	/// <summary>
	/// Gets the first element of the list
	/// </summary>
	/// <returns>Returns first element, or the default value when the list is empty</returns>
	public T GetFirst()
	{
		// An empty list gives default(T) rather than an exception.
		if (_items.Count <= 0) { return default(T); }

		return _items[0];
	}

	/// <summary>
	/// Gets the last element of the list
	/// </summary>
	/// <returns>Returns last element, or the default value when the list is empty</returns>
	public T GetLast()
	{
		if (_items.Count <= 0) { return default(T); }

		return _items[_items.Count - 1];
	}

	/// <summary>
	/// Gets the element at the given index
	/// </summary>
	/// <returns>Returns the element, or the default value when the index is past the end of the list</returns>
	public T this[int index]
	{
		get
		{
			// An index at or past the end returns default(T) instead of throwing.
			if (index >= _items.Count) { return default(T); }

			return _items[index];
		}
	}

	/// <summary>
	/// Gets the count of items in the list
	/// </summary>
	/// <returns>Returns the item count</returns>
	public int GetCount()
	{
		return _items.Count;
	}
}
