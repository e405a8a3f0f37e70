using System.Collections.Generic;

/// <summary>Collection which can be accessible by indexer. Inserting and removing internal elements are in O(N) complexity. Searching internal elements are in O(N) complexity.</summary>
internal sealed class JilCollection : IList<ShallowCloneable>, ICollection<ShallowCloneable>, IEnumerable<ShallowCloneable>, System.Collections.IEnumerable
{
	/// <summary>
	/// Backing list; it is set once here and never replaced in the shown code.
	/// </summary>
	private List<ShallowCloneable> items = new List<ShallowCloneable>();

	///<inheritdoc/>
	public int IndexOf(ShallowCloneable item)
	{
		return items.IndexOf(item);
	}

	/// <summary>
	/// Removes the given number of elements starting at the specified index.
	/// </summary>
	/// <param name="index">The index of the first element to remove.</param>
	/// <param name="count">The number of elements to remove.</param>
	public void RemoveCount(int index, int count)
	{
		// Removes count items from index on, so RemoveCount(2, 3) removes the items at 2, 3 and 4;
		// a range past the end throws ArgumentException.
		items.RemoveRange(index, count);
	}

	/// <summary>
	/// Inserts an item to the collection at the specified index.
	/// </summary>
	/// <param name="index">The zero-based index at which <paramref name="item"></paramref> should be inserted.</param>
	/// <param name="item">The object to insert into the collection.</param>
	public void Insert(int index, ShallowCloneable item)
	{
		items.Insert(index, item);
	}

	///<inheritdoc/>
	public void RemoveAt(int index)
	{
		items.RemoveAt(index);
	}

	///<inheritdoc/>
	public ShallowCloneable this[int index]
	{
		get
		{
			return items[index];
		}
		set
		{
			items[index] = value;
		}
	}

	///<inheritdoc/>
	public void Add(ShallowCloneable item)
	{
		items.Add(item);
	}

	///<inheritdoc/>
	public void Clear()
	{
		items.Clear();
	}

	///<inheritdoc/>
	public bool Contains(ShallowCloneable item)
	{
		return items.Contains(item);
	}

	///<inheritdoc/>
	public void CopyTo(ShallowCloneable[] array, int arrayIndex)
	{
		items.CopyTo(array, arrayIndex);
	}

	///<inheritdoc/>
	public bool Remove(ShallowCloneable item)
	{
		return items.Remove(item);
	}

	/// <summary>
	/// Removes the elements from the start index up to, but not including, the end index.
	/// </summary>
	/// <param name="startIndex">The index of the first element to remove.</param>
	/// <param name="endIndex">The index after the last element to remove.</param>
	public void RemoveSpan(int startIndex, int endIndex)
{
// The end index is exclusive, so RemoveSpan(2, 5) removes the items at 2, 3 and 4; an end below
// the start gives a negative count and List.RemoveRange throws.
items.RemoveRange(startIndex, endIndex - startIndex);
}

	///<inheritdoc/>
	public int Count => items.Count;

	///<inheritdoc/>
	public bool IsReadOnly => false;

	/// <summary>
	/// Returns an enumerator that iterates through the collection.
	/// </summary>
	/// <returns>
	/// An enumerator that can be used to iterate through the collection.
	/// </returns>
	public IEnumerator<ShallowCloneable> GetEnumerator()
	{
		return items.GetEnumerator();
	}

	/// <summary>
	/// The non-generic enumerator hands off to the typed one, so both walk the list in the same
	/// order.
	/// </summary>
	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	/// <summary>Determines whether the current object is equal to another object of the same type.</summary>
	/// <param name="other">An object to compare with this object.</param>
	/// <returns>This method returns true if the current object is equal to the value parameter; otherwise, it returns false.</returns>
	protected bool ItemsEqual(JilCollection other)
	{
		if (other == null)
		{
			return false;
		}

		// Different counts can never match, so the item loop is skipped.
		if (Count != other.Count)
		{
			return false;
		}

		for (int i = 0; i < Count; i++)
		{
			// Items are compared in order with their own Equals, so the same items in another
			// order are not equal; a null item here throws NullReferenceException.
			if (this[i].Equals(other[i]))
			{
				continue;
			}

			return false;
		}

		return true;
	}

	/// <summary>
	/// Determines whether the specified object is equal to the current object.
	/// </summary>
	/// <param name="obj">The object to compare with the current object.</param>
	/// <returns>
	/// true if <paramref name="obj"></paramref> is equal to the current object; otherwise, false.
	/// </returns>
	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}

		if (this == obj)
		{
			return true;
		}

		// An exact type match is required before the cast below.
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return ItemsEqual((JilCollection)obj);
	}

	/// <summary>
	/// Serves as the default hash function.
	/// </summary>
	/// <returns>
	/// A hash code for the current object.
	/// </returns>
	public override int GetHashCode()
	{
		if (items == null)
		{
			return 0;
		}

		// The hash is built from the items in order, so two collections that Equals reports as
		// equal give the same hash code.
		return ArrayHelper.GetArrayHashCode(items);
	}
}
