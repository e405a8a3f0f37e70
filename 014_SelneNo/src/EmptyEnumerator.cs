/*
 * Serves as both an empty sequence and its own enumerator: GetEnumerator returns the same
 * instance, MoveNext is always false, Reset and Dispose do nothing, and reading Current throws
 * NotSupportedException, so the object has no state to change.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The empty enumerable.
/// </summary>
/// <typeparam name="T">Type of the members</typeparam>
internal sealed class EmptyEnumerator<T> : System.Collections.Generic.IEnumerable<T>, System.Collections.Generic.IEnumerator<T>
{
    public T Current => throw new NotSupportedException(StringTable.GetString(1522789822));

    object System.Collections.IEnumerator.Current => Current;

    public System.Collections.Generic.IEnumerator<T> GetEnumerator() => this;

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => this;

    public bool MoveNext() => false;

    public void Reset()
    {
    }

    public void Dispose()
    {
    }
}
