/*
 * Base class for read-only lists. Subclasses supply Count, Contains, CopyTo, IndexOf, enumeration
 * and ReadItem. The indexer's getter routes to ReadItem, and every mutator (the indexer's setter,
 * Add, Clear, Insert, Remove and RemoveAt) throws NotSupportedException, which matches IsReadOnly
 * being true.
 */
using System.Collections.Generic;

internal abstract class ReadOnlyList2<T> : IList<T>, ICollection<T>, IEnumerable<T>
{
	public abstract bool Contains(T p0);

	public abstract void CopyTo(T[] p0, int p1);

	public abstract int Count { get; }

	public abstract IEnumerator<T> GetEnumerator();

	public abstract int IndexOf(T p0);

	protected abstract T ReadItem(int p0);

	protected ReadOnlyList2()
	{
	}

	public T this[int index]
	{
		get
		{
			return ReadItem(index);
		}
		set
		{
			throw new System.NotSupportedException();
		}
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	public bool IsReadOnly => true;

	public void Add(T item)
	{
		throw new System.NotSupportedException();
	}

	public void Clear()
	{
		throw new System.NotSupportedException();
	}

	public void Insert(int index, T item)
	{
		throw new System.NotSupportedException();
	}

	public bool Remove(T item)
	{
		throw new System.NotSupportedException();
	}

	public void RemoveAt(int index)
	{
		throw new System.NotSupportedException();
	}
}
