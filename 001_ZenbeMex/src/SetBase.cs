/*
 * Base for read-only sets. Every ISet member that would change the contents throws
 * NotSupportedException. Derived classes supply counting, enumeration, membership, and the subset,
 * superset and overlap tests.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

/// <summary>
/// Abstract class for implementing the set.
/// </summary>
internal abstract class SetBase<T0> : ISet<T0>
{
    protected SetBase()
    {
    }

    /// <summary>
    /// We want to throw an exception when set methods that could modify the set are called.
    /// </summary>
    public bool IsReadOnly => true;

    void System.Collections.Generic.ICollection<T0>.Add(T0 item)
    {
        // The explicit ICollection.Add also throws, so adding fails whether the caller holds the
        // set as ISet or as ICollection.
        throw new NotSupportedException();
    }

    public bool Add(T0 item)
    {
        throw new NotSupportedException();
    }

    public void Clear()
    {
        throw new NotSupportedException();
    }

    public void ExceptWith(IEnumerable<T0> other)
    {
        throw new NotSupportedException();
    }

    public void IntersectWith(IEnumerable<T0> other)
    {
        throw new NotSupportedException();
    }

    public bool Remove(T0 item)
    {
        throw new NotSupportedException();
    }

    public bool SetEquals(IEnumerable<T0> other)
    {
        // SetEquals throws here as well, even though it only compares the sets.
        throw new NotSupportedException();
    }

    public void SymmetricExceptWith(IEnumerable<T0> other)
    {
        throw new NotSupportedException();
    }

    public void UnionWith(IEnumerable<T0> other)
    {
        throw new NotSupportedException();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        // The non-generic enumerator forwards to the abstract generic one, so derived classes
        // implement enumeration once.
        return GetEnumerator();
    }

    public abstract void CopyTo(T0[] array, int arrayIndex);
    public abstract int Count { get; }
    public abstract IEnumerator<T0> GetEnumerator();
    public abstract bool IsProperSubsetOf(IEnumerable<T0> other);
    public abstract bool IsProperSupersetOf(IEnumerable<T0> other);
    public abstract bool IsSubsetOf(IEnumerable<T0> other);
    public abstract bool IsSupersetOf(IEnumerable<T0> other);
    public abstract bool Overlaps(IEnumerable<T0> other);
    public abstract bool Contains(T0 item);
}
