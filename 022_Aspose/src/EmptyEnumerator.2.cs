using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// An enumerator that yields no items.
/// </summary>
/// <typeparam name="T0">The type of instance.</typeparam>
internal sealed class EmptyEnumerator<T0> : IEnumerable<T0>, IEnumerable, IEnumerator<T0>, IDisposable, IEnumerator
{
    /// <summary>
    /// Initializes a new instance of the <see cref="EmptyEnumerator{T0}" /> class.
    /// </summary>
    public EmptyEnumerator()
    {
    }

    /// <summary>
    /// Gets the current item.
    /// </summary>
    /// <exception cref="T:System.NotSupportedException">
    /// Always thrown.
    /// </exception>
    public T0 Current
    {
        get
        {
            // Current always throws, because MoveNext never moves onto an item.
            throw new NotSupportedException(StringTable.DecodeString(2109670875));
        }
    }

    /// <summary>
    /// Gets current enumerable item.
    /// </summary>
    /// <exception cref="T:System.NotSupportedException">
    /// Always thrown.
    /// </exception>
    object IEnumerator.Current { get { return Current; } }

    /// <summary>
    /// Gets the iterator.
    /// </summary>
    /// <returns />
    public IEnumerator<T0> GetEnumerator()
    {
        // The instance is its own enumerator; it has no state, so it can be shared.
        return this;
    }

    /// <summary>
    /// Gets the iterator.
    /// </summary>
    /// <returns />
    IEnumerator IEnumerable.GetEnumerator()
    {
        return this;
    }

    /// <summary>
    /// Moves to next object.
    /// </summary>
    /// <returns>
    /// Always <see langword="false" />.
    /// </returns>
    public bool MoveNext()
    {
        return false;
    }

    /// <summary>
    /// Resets enumerator to initial state.
    /// </summary>
    public void Reset()
    {
    }

    /// <summary>
    /// Free any object.
    /// </summary>
    public void Dispose()
    {
    }
}
