/*
 * Abstract base that joins an error list with the non-generic ICollection contract. Add, AddRange,
 * Clear, Remove and RemoveRange throw NotSupportedException unless a subclass overrides them, and
 * IsValid reports true by default. Subclasses must supply membership, copying, counting,
 * enumeration and synchronization members.
 */
using System;

using System.Collections;

internal abstract class EntryCollectionBase : ErrorList, ICollection, IEnumerable
{
	public virtual void Add(object item)
	{
		throw new NotSupportedException();
	}

	public virtual void AddRange(IEnumerable items)
	{
		throw new NotSupportedException();
	}

	public virtual void Clear()
	{
		throw new NotSupportedException();
	}

	public virtual bool IsValid()
	{
		return true;
	}

	public virtual void Remove(object item)
	{
		throw new NotSupportedException();
	}

	public virtual void RemoveRange(IEnumerable items)
	{
		throw new NotSupportedException();
	}

	public abstract bool Contains(object item);

	public abstract void CopyTo(Array array, int index);

	public abstract int Count { get; }

	public abstract IEnumerator GetEnumerator();

	public abstract bool IsReadOnly();

	public abstract bool IsFixedSize();

	public abstract bool IsSynchronized { get; }

	public abstract object SyncRoot { get; }
}
