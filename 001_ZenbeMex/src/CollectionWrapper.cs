/*
 * Exposes an existing ICollection through the ReadOnlyListBase type by forwarding Contains, Count,
 * CopyTo and enumeration straight to it. The wrapper keeps a reference to the collection rather
 * than a copy, so later changes made through the original show up in Count, Contains and
 * enumeration.
 */
using System;
using System.Diagnostics;

/// <summary>
/// Read-only view of a collection.
/// </summary>
internal sealed class CollectionWrapper<T> : ReadOnlyListBase<T>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly System.Collections.Generic.ICollection<T> inner;

    /// <summary>
    /// Creates an instance.
    /// </summary>
    /// <param name="collection">The wrapped collection.</param>
    internal CollectionWrapper(System.Collections.Generic.ICollection<T> collection)
    {
        // A null collection is refused here, so the forwarding members need no null check of their
        // own.
        if (collection == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1246204794));
        }

        this.inner = collection;
    }

    /// <summary>
    /// Comparison
    /// </summary>
    /// <param name="item">Param</param>
    /// <returns>Result</returns>
    public override bool Contains(T item)
    {
        return this.inner.Contains(item);
    }

    /// <summary>
    /// Gets the number of elements.
    /// </summary>
    /// <returns>Property value</returns>
    public override int Count
    {
        get
        {
            return this.inner.Count;
        }
    }

    /// <summary>
    /// Copies to
    /// </summary>
    /// <param name="array">Param</param>
    /// <param name="index">index</param>
    public override void CopyTo(T[] array, int index)
    {
        // Argument checks on the array and index are left to the wrapped collection's CopyTo.
        this.inner.CopyTo(array, index);
    }

    /// <summary>
    /// Gets the enumerator.
    /// </summary>
    /// <returns>The enumerator of the wrapped collection.</returns>
    public override System.Collections.Generic.IEnumerator<T> GetEnumerator()
    {
        return this.inner.GetEnumerator();
    }
}
