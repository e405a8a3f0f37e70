using System;
using System.Collections.Generic;

/// <summary>
/// Wrapper for ICollection&lt;T&gt; class.
/// </summary>
internal sealed class SnapshotCopier<T>
{
    /// <summary>
    /// Initializes a new instance of <see cref="SnapshotCopier{T}"/>.
    /// </summary>
    /// <param name="collection">Collection to wrap. Cannot be a null reference.</param>
    public SnapshotCopier(ICollection<T> collection)
    {
        if (collection == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077862703));

        m_collection = collection;
    }

    /// <summary>
    /// Returns the collection as an array.
    /// </summary>
    public T[] ToArray()
    {
        // The array is sized from Count before copying, so a collection changed between these two
        // calls can make CopyTo throw or leave trailing default elements.
        T[] result = new T[m_collection.Count];
        m_collection.CopyTo(result, 0);
        return result;
    }

    private readonly ICollection<T> m_collection;
}
