using System;
using System.Collections;

/// <summary>
/// Base of the read-only collection views: reads go to the subclass, changes are refused.
/// </summary>
internal abstract class SyncCollectionBase : IItemCollection2
{
    public abstract bool Contains(object value);

    public abstract void CopyTo(Array array, int index);

    public abstract int Count { get; }

    public abstract IEnumerator GetEnumerator();

    public abstract bool GetIsFixedSize();

    public abstract bool GetIsReadOnly();

    public abstract bool IsSynchronized { get; }

    public abstract object SyncRoot { get; }

    public virtual void AddItem(object item) => throw new NotSupportedException();

    public virtual void AddItems(IEnumerable items) => throw new NotSupportedException();

    public virtual void ClearItems() => throw new NotSupportedException();

    public bool ContainsItem(object item) => Contains(item);

    public bool IsReadOnly() => GetIsReadOnly();

    public bool IsEmpty() => Count == 0;

    public bool IsFixedSize() => GetIsFixedSize();

    public virtual void RemoveItem(object item) => throw new NotSupportedException();

    public virtual void RemoveItems(IEnumerable items) => throw new NotSupportedException();
}
