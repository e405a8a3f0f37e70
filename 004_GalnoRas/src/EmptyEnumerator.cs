/*
 * Represents a sequence with no items: the shared instance never advances, Reset does nothing, and
 * reading Current always throws.
 */
using System;
using System.Collections;


internal sealed class EmptyEnumerator : IEnumerator
{
    [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly IEnumerator Instance = new EmptyEnumerator();

    public bool MoveNext()
    {
        return false;
    }

    public void Reset()
    {
    }

    public object Current
    {
        get
        {
            throw new InvalidOperationException("No elements");
        }
    }
}
