/*
 * Base for read-only collections. Subclasses supply Contains, Count, CopyTo and enumeration, while
 * IsReadOnly is always true and Add, Clear and Remove throw NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal abstract class ReadOnlyListBase<T> : ICollection<T>, IEnumerable<T>, IEnumerable
{
	public abstract bool Contains(T item);

	public abstract int Count
	{
		get;
	}

	public abstract void CopyTo(T[] array, int arrayIndex);

	public abstract IEnumerator<T> GetEnumerator();

	protected ReadOnlyListBase()
	{
	}

	/// <summary>
	/// The non-generic enumerator forwards to the generic one.
	/// </summary>
	IEnumerator IEnumerable.GetEnumerator()
	{
		return this.GetEnumerator();
	}

	public bool IsReadOnly
	{
		get
		{
			return true;
		}
	}

	public void Add(T item)
	{
		throw new NotSupportedException();
	}

	public void Clear()
	{
		throw new NotSupportedException();
	}

	public bool Remove(T item)
	{
		throw new NotSupportedException();
	}
}
