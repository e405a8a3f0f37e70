/*
 * Wraps a sequence of SequenceItem values in a read-only struct that enumerates it and compares
 * instances by the wrapped sequence. A default instance, whose elements field is null, enumerates
 * _emptyArray and hashes to 0.
 */
using System;
using System.Collections.Generic;

internal readonly partial struct SafeSequence<T> : IEnumerable<T>
    where T : SequenceItem
{
    /// <param name="elements">The elements.</param>
    public SafeSequence(IEnumerable<T> elements)
    {
        PdSystemUtils.CheckForNullReference(elements, "elements");

        this.elements = elements;
    }

    public IEnumerator<T> GetEnumerator()
    {
        // A default struct never ran the constructor, so elements can be null here.
        return (this.elements ?? _emptyArray).GetEnumerator();
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    public bool Equals(SafeSequence<T> other)
    {
        // The static object.Equals counts two null sequences as equal; otherwise the wrapped
        // sequence's own Equals decides.
        return Equals(this.elements, other.elements);
    }
    public override bool Equals(object obj)
    {
        if(obj is SafeSequence<T> other)
        {
            return Equals(other);
        }
        return false;
    }

    /// <summary>Serves as a hash function for a particular type.</summary>
    /// <returns>A hash code for the current <see cref="T:System.Object" />.</returns>
    public override int GetHashCode()
    {
        // Two null sequences are equal, so they must share a hash; 0 serves.
        if (this.elements == null)
        {
            return 0;
        }
        return this.elements.GetHashCode();
    }
}
