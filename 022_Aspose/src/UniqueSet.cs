using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Represents an HashSet implementation if HashSet class isn't present in the .NET framework (e.g. in the Silverlight).
/// </summary>
/// <typeparam name="T0">Type-parameter of the HashSet values.</typeparam>
internal sealed class UniqueSet<T0> : ICollection<T0>, IEnumerable<T0>, IEnumerable
{
	/// <summary>
	/// Stored values; a key is present when the item is in the set.
	/// </summary>
	private Dictionary<T0, int> items = new Dictionary<T0, int>();

	public UniqueSet()
	{
	}

	/// <summary>
	/// Gets the count of elements in the <see cref="T:System.Collections.Generic.ICollection`1" />.
	/// </summary>
	/// <returns>
	/// The count of elements in the <see cref="T:System.Collections.Generic.ICollection`1" />.
	/// </returns>
	public int Count
	{
		get
		{
			return items.Count;
		}
	}

	/// <summary>
	/// Gets a value indicating whether the <see cref="T:System.Collections.Generic.ICollection`1" /> is read-only.
	/// </summary>
	/// <returns>Always false.</returns>
	public bool IsReadOnly
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	/// Adds an item to the <see cref="T:System.Collections.Generic.ICollection`1" />.
	/// </summary>
	/// <param name="item">The object to add to the <see cref="T:System.Collections.Generic.ICollection`1" />.</param>
	public void Add(T0 item)
	{
		// Uses the indexer rather than Add, so adding a duplicate overwrites its entry and does
		// not throw.
		items[item] = 1;
	}

	/// <summary>Removes all items from the <see cref="T:System.Collections.Generic.ICollection`1" />.</summary>
	public void Clear()
	{
		items.Clear();
	}

	/// <summary>
	/// Determines whether the <see cref="T:System.Collections.Generic.ICollection`1" /> contains a specific value.
	/// </summary>
	/// <param name="item">The object to locate in the <see cref="T:System.Collections.Generic.ICollection`1" />.</param>
	/// <returns>
	/// true if <paramref name="item" /> is found in the <see cref="T:System.Collections.Generic.ICollection`1" />; otherwise, false.
	/// </returns>
	public bool Contains(T0 item)
	{
		return items.ContainsKey(item);
	}

	/// <summary>
	/// Copies the elements of the <see cref="T:System.Collections.Generic.ICollection`1" /> to an <see cref="T:System.Array" />, starting at a particular <see cref="T:System.Array" /> index.
	/// </summary>
	/// <param name="array">The one-dimensional <see cref="T:System.Array" /> that is the destination of the elements copied from <see cref="T:System.Collections.Generic.ICollection`1" />. The <see cref="T:System.Array" /> must have zero-based indexing.</param>
	/// <param name="arrayIndex">The zero-based index in <paramref name="array" /> at which copying begins.</param>
	public void CopyTo(T0[] array, int arrayIndex)
	{
		// Copies keys only; the dictionary's own enumeration order decides the element order.
		items.Keys.CopyTo(array, arrayIndex);
	}

	/// <summary>
	/// Returns an enumerator that iterates through the collection.
	/// </summary>
	/// <returns>
	/// A <see cref="T:System.Collections.Generic.IEnumerator`1" /> that can be used to iterate through the collection.
	/// </returns>
	public IEnumerator<T0> GetEnumerator()
	{
		// Enumerates the keys; changing the set during enumeration makes the enumerator throw.
		return items.Keys.GetEnumerator();
	}

	/// <summary>
	/// Removes the first occurrence of a specific object from the <see cref="T:System.Collections.Generic.ICollection`1" />.
	/// </summary>
	/// <param name="item">The object to remove from the <see cref="T:System.Collections.Generic.ICollection`1" />.</param>
	/// <returns>
	/// true if the item was removed; otherwise, false.
	/// </returns>
	public bool Remove(T0 item)
	{
		// Returns false when the item was not present.
		return items.Remove(item);
	}

	/// <summary>
	/// Returns an enumerator that iterates through a collection.
	/// </summary>
	/// <returns>
	/// An <see cref="T:System.Collections.IEnumerator" /> object that can be used to iterate through the collection.
	/// </returns>
	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
}
