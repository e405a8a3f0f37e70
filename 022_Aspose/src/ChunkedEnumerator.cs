/*
 * Enumerates a sequence from a starting index downward. Each MoveNext lowers the position by one.
 * It calls jyl when the new position is 0, on the first step from jyc.epr(), or when it lands in
 * a different block of jyc.epi indices from the previous position. Reset returns to jyc.epr()
 * and clears jyk.
 */
using System;

/// <summary>
/// Array enumerator.
/// </summary>
internal sealed class ChunkedEnumerator<T> : EnumeratorBase<T>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ChunkedEnumerator{T}"/> 
    /// class.
    /// </summary>
    /// <param name="array">The array to enumerate.</param>
    /// <param name="isReadOnly">If set to true, then collection is read-only.</param>
    public ChunkedEnumerator(ISequence<T> array, bool isReadOnly): base(array, isReadOnly)
    {
        Reset();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ChunkedEnumerator{T}"/> 
    /// class.
    /// </summary>
    /// <param name="array">The array to enumerate.</param>
    /// <param name="startIndex">The starting enumeration index.</param>
    /// <param name="isReadOnly">If set to true, then collection is read-only.</param>
    public ChunkedEnumerator(ISequence<T> array, long startIndex, bool isReadOnly)
        : this(array, isReadOnly)
    {
        jyh(startIndex);
        jyl();
    }

    /// <summary>
    /// Moves current position to the next entity.
    /// </summary>
    /// <returns>True if next element is successfuly loaded.</returns>
    public override bool MoveNext()
    {
        // At position 0 or below enumeration has ended, so index 0 is the last position visited.
        if (jyg() <= 0)
        {
            return false;
        }

        long nextIndex = jyg();
        jyh(nextIndex - 1);

        // With jyc.epi at 4, moving from 5 to 4 skips jyl, while moving from 4 to 3 calls it,
        // since 4/4 is 1 and 3/4 is 0. jyc.epi must be nonzero.
        if ((jyg() == 0) || (nextIndex == jyc.epr()) || ((jyg() / jyc.epi) != ((jyg() + 1) / jyc.epi)))
        {
            jyl();
        }

        return true;
    }

    /// <summary>
    /// Resets the enumerator to initial state.
    /// </summary>
    public override void Reset()
    {
        jyh(jyc.epr());
        jyk(null);
    }
}
